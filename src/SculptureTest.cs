/*
 * Drives a Sculptor mesh from GUI controls while spinning the object. Start shares the sculptor's
 * mesh with the MeshFilter and copies the model's current factors into slider fields. OnGUI sends
 * each changed slider value to the matching Sculptor setter. Update rebuilds the mesh and its
 * bounds whenever the sculptor reports itself dirty.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SculptureTest : MonoBehaviour {

	public GUISkin skin;

	private Sculptor sculptor;
	private MeshFilter filter;

	private float resolution;
	private float bodyRoundness;
	private float twist;
	private float bend;
	
	private Vector2 topHeightRoundness;
	private Vector2 topBottomRadius;
	
	private int sliderWidth = 140;
	
	/// <summary>
	/// Fixed control ids for the two GUIXtras.Slider2D controls, so each keeps its own identity
	/// across GUI passes.
	/// </summary>
	private int topHeightRoundnessId = "topHeightRoundnessId".GetHashCode();
	private int topBottomRadiusId = "topBottomRadiusId".GetHashCode();

	void Start () {
		sculptor = new Sculptor();
		
		filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		
		filter.mesh = sculptor.mesh;
		
		resolution = sculptor.resolutionFactor;
		bodyRoundness = sculptor.model.bodyRoundnessFactor;
		twist = sculptor.model.twistFactor;
		bend = sculptor.model.bendFactor;
				
		// The slider's y holds the inverse of topHeightFactor, which is why SetTopHeight is later
		// sent 1 - y.
		topHeightRoundness = new Vector2(sculptor.model.topRoundnessFactor, 1 - sculptor.model.topHeightFactor);
		
		topBottomRadius = ValuesToTopBottomRadiusSlider(new Vector2(sculptor.model.topRadiusFactor, sculptor.model.bottomRadiusFactor));
		
	}

	void Update () {
		// Turns 10 degrees per second about the world up axis.
		transform.Rotate(Vector3.up * Time.deltaTime * 10);
		
		if(sculptor.isDirty) {
			sculptor.Update();
			// The mesh may change shape after sculptor.Update, so its bounds are refreshed to keep
			// culling correct.
			filter.sharedMesh.RecalculateBounds();
		}
	}
	
	void OnGUI () {
		float originX = Draw.width * 0.5f;
		float originY = Draw.height * 0.5f;
		
		GUI.skin = skin;
		
		GUILayout.BeginArea(new Rect(10, originY - 60, 220, 200));
		
		GUILayout.BeginVertical();
		
		
		Slider(ref resolution, "resolution", sculptor.SetResolution);
		Slider(ref bodyRoundness, "round body", sculptor.SetBodyRoundness);
		Slider(ref twist, "twist", sculptor.SetTwist);
		Slider(ref bend, "bend", sculptor.SetBend);
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		
		// The head slider appears only while the top radius is nonzero, and is skipped on a pass
		// where an earlier slider already changed.
		if(sculptor.model.topRadiusFactor != 0 && !GUI.changed) {
			float headX = originX - 50;
			GUI.Label(new Rect(headX - 32, 20, 60, 20), "sharp");
			GUI.Label(new Rect(headX + 103, 20, 60, 20), "round");
			GUI.Label(new Rect(headX + 40, 68, 40, 20), "flat");
			
			Vector2 slider = topHeightRoundness;
			topHeightRoundness = GUIXtras.Slider2D(new Rect(headX, 20, 100, 50), topHeightRoundness, topHeightRoundnessId);
			
			// Each axis is checked on its own, so moving only one axis calls only its setter.
			if(topHeightRoundness.y != slider.y) {
				sculptor.SetTopHeight(1 - topHeightRoundness.y);	
			}
			
			if(topHeightRoundness.x != slider.x) {
				sculptor.SetTopRoundness(topHeightRoundness.x);
			}
		}
		
		
		Rect rect = new Rect(originX + 200, originY - 60, 50, 180);
		
		GUI.Label(new Rect(rect.x + 53, rect.y, 60, 20), "top size");
		GUI.Label(new Rect(rect.x + 53, rect.y + 180 - 16, 60, 20), "bottom size");
		
		Vector2 slider2 = topBottomRadius;
		
		topBottomRadius = GUIXtras.Slider2D(rect, topBottomRadius, topBottomRadiusId);
		// Both radii are recomputed and sent whenever either axis of the 2D slider moves.
		if (topBottomRadius != slider2) {
			Vector2 vector = TopBottomRadiusSliderToValues(topBottomRadius);
			
			sculptor.SetTopRadius(vector.x);
			sculptor.SetBottomRadius(vector.y);
		}
		
	}
	
	/// <summary>
	/// The slider's x sets overall size and its y splits it between top and bottom. The factor top
	/// is 1 at y 0 and y 1 and peaks at 2 at y 0.5. With x 0.5 and y 0.25 it is 1.5, giving a top
	/// radius of 0.5625 and a bottom radius of 0.1875.
	/// </summary>
	private Vector2 TopBottomRadiusSliderToValues(Vector2 pos) {
		float top = Mathf.Lerp(1, 2, Mathf.PingPong(pos.y, 0.5f) * 2);
		float topRadius = pos.x * (1-pos.y) * top;
		float bottomRadius = pos.x * pos.y * top;
		
		float radius = topRadius + bottomRadius;
		float MIN_RADIUS = 0.08f;
		
		// When the combined radius drops below 0.08, a side under 0.04 is recomputed with
		// InterpolationHelper.Map from the other side. The other side is then floored at 0.04.
		if(radius < MIN_RADIUS) {
			if(topRadius < MIN_RADIUS * 0.5f) {
				topRadius = InterpolationHelper.Map(MIN_RADIUS, MIN_RADIUS*0.5f, topRadius, MIN_RADIUS*0.5f, bottomRadius);
				if(bottomRadius < MIN_RADIUS*0.5f) {
					bottomRadius = MIN_RADIUS*0.5f;
				}
			} else {
				bottomRadius = InterpolationHelper.Map(MIN_RADIUS, MIN_RADIUS*0.5f, bottomRadius, MIN_RADIUS*0.5f, topRadius);
				if(topRadius < MIN_RADIUS*0.5f) {
					topRadius = MIN_RADIUS*0.5f;
				}
			}
			
		}

		return new Vector2(topRadius, bottomRadius);
	}
	
	private Vector2 ValuesToTopBottomRadiusSlider(Vector2 values) {
		// Builds slider y from the bottom minus top difference, and x from the sum divided by the
		// same ping-pong factor used in TopBottomRadiusSliderToValues.
		float y = InterpolationHelper.Map(-1, 1, 0, 1, values.y-values.x);
		float x = (values.y + values.x) / Mathf.Lerp(1, 2, Mathf.PingPong(y, 0.5f) * 2);
		
		return new Vector2(x, y);
	}
	
	/// <summary>
	/// Draws a labelled 0..1 slider that writes back through value and calls SetMethod only when
	/// the value actually moved.
	/// </summary>
	private void Slider(ref float value, string label, System.Action<float> SetMethod) {
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(label);
		
		float before = value;
		value = GUILayout.HorizontalSlider(value, 0, 1, GUILayout.Width(sliderWidth));
		
		if(value != before) {
			SetMethod(value);
		}
		GUILayout.EndHorizontal();
	}
	
	private void HorizontalSlider(Vector2 position, ref float value, string label, System.Action<float> SetMethod) {
		Rect rect = new Rect(position.x, position.y, sliderWidth, 20);
		
		float before = value;
		value = GUI.HorizontalSlider(rect, value, 0, 1);
		
		if(value != before) {
			SetMethod(value);
		}
	}
	
	public void Button(string label, System.Action Method) {
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(label, GUILayout.Width(sliderWidth-2))) {
			Method();
		}
		
		GUILayout.EndHorizontal();
	}
	
	void OnDrawGizmos() {
	}
}
