using UnityEngine;

/// <summary>
/// Shows one frame of a filmstrip on its object's material: 0 the first frame, 1 the last.
/// </summary>
[RequireComponent( typeof(MeshRenderer) )]
public class FilmstripPlayer : MonoBehaviour {
	
	public Texture2D[] frames;
	
	public void Interpolate ( float t ) {
		if ( frames == null || frames.Length == 0 ) {
			return;
		}
		int frame = Mathf.RoundToInt( Mathf.Clamp01( t ) * ( frames.Length - 1 ) );
		GetComponent<Renderer>().material.mainTexture = frames[ frame ];
	}
}
