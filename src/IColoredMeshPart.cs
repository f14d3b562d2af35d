/*
 * Contract for a colored, hideable part tied to a GameObject, exposing world and local transform
 * values, translation, axis-angle rotation and a dirty-transform declaration.
 */
using UnityEngine;

public interface IColoredMeshPart
{
	Color color { get; set; }
	bool isHidden { get; set; }

	Vector3 position { get; set; }
	Vector3 localPosition { get; set; }

	Quaternion rotation { get; set; }
	Quaternion localRotation { get; set; }
	
	Vector3 localScale { get; set; }

	GameObject go { get; }

	void Hide();
	void Show();

	void Translate(Vector3 delta);
	void Rotate(Vector3 axis, float angle);

	void DeclareDirtyTransform();
}
