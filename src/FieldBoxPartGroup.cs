using UnityEngine;

/// <summary>
/// One group's pile of field boxes in the box menu. Its collider around the pile hands the mouse on
/// to the menu's OnGroup handlers while the group's boxes take no mouse themselves.
/// </summary>
public class FieldBoxPartGroup : MonoBehaviour
{
	public RemoteSoundfieldGroup soundfieldGroup;
	public MeshCompound meshCompound;
	public FieldBoxPart[] parts;
	public bool isExploded;

	private FieldBoxMenu menu;
	private MeshCollider pileCollider;

	/// <summary>
	/// Runs the frame after FieldBoxMenu.Populate, once the parts stand in their piles.
	/// </summary>
	void Start ()
	{
		menu = FindObjectOfType(typeof(FieldBoxMenu)) as FieldBoxMenu;

		float half = FieldBoxMenu.BOX_SIZE * 0.5f;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		for (int i = 0; i < parts.Length; i++)
		{
			Vector3 bottom = transform.InverseTransformPoint(parts[i].piledPosition);
			Vector3 partMin = bottom - new Vector3(half, 0f, half);
			Vector3 partMax = bottom + new Vector3(half, parts[i].height, half);
			min = (i == 0) ? partMin : Vector3.Min(min, partMin);
			max = (i == 0) ? partMax : Vector3.Max(max, partMax);
		}

		pileCollider = gameObject.AddComponent<MeshCollider>();
		pileCollider.sharedMesh = FieldBoxPart.CreateBoxMesh(min, max);
		SetPartCollidersActiveFlag(false);
	}

	/// <summary>
	/// The boxes take the mouse while active, the pile while not.
	/// </summary>
	public void SetPartCollidersActiveFlag (bool active)
	{
		foreach (FieldBoxPart part in parts)
			part.GetComponent<Collider>().enabled = active;
		if (pileCollider != null)
			pileCollider.enabled = !active;
	}

	void OnMouseEnter ()
	{
		menu.OnGroupEnter(this);
	}

	void OnMouseOver ()
	{
		menu.OnGroupOver(this);
	}

	void OnMouseExit ()
	{
		menu.OnGroupExit(this);
	}

	void OnMouseDown ()
	{
		menu.OnGroupDown(this);
	}
}
