using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays texts flat on the menu floor, reading from above with their lines running toward -z: one
/// TextMesh object per text, kept under an object of the host given to Init.
/// </summary>
[System.Serializable]
public class TextRenderer
{
	public TextRendererFont font = new TextRendererFont();

	GameObject root;
	List<TextMesh> meshes = new List<TextMesh>();

	public void Init (MonoBehaviour mono)
	{
		root = new GameObject("texts");
		root.transform.parent = mono.transform;
	}

	public void Populate (string text, Vector3 position)
	{
		Populate(new string[] { text }, new Vector3[] { position });
	}

	/// <summary>
	/// Shows texts[i] at positions[i] and hides the text objects left over from a longer list.
	/// </summary>
	public void Populate (string[] texts, Vector3[] positions)
	{
		for (int i = 0; i < texts.Length; i++)
		{
			if (i == meshes.Count)
			{
				GameObject textObj = new GameObject("text");
				textObj.transform.parent = root.transform;
				meshes.Add(textObj.AddComponent<TextMesh>());
			}
			meshes[i].text = texts[i];
			meshes[i].transform.position = positions[i];
			meshes[i].transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			meshes[i].gameObject.SetActive(true);
		}
		for (int i = texts.Length; i < meshes.Count; i++)
			meshes[i].gameObject.SetActive(false);
	}
}
