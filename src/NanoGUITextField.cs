/*
 * Creates two Nano text fields, one below the other, and logs each field's new text, tagged field1
 * or field2, whenever its change event fires.
 */
using UnityEngine;

public class NanoGUITextField : MonoBehaviour {

	private void Start()
	{
		NanoTextField tf1 = Nano.TextField(new PixelRect(20, 20, 200, 30));
		NanoTextField tf2 = Nano.TextField(new PixelRect(20, 60, 200, 30));
		
		tf1.BindChangeEvent(new NanoMessage(OnField1));
		tf2.BindChangeEvent(new NanoMessage(OnField2));
	}
	
	private void OnField1(string newText)
	{
		Debug.Log("field1: " + newText);
	}
	
	private void OnField2(string newText)
	{
		Debug.Log("field2: " + newText);
	}
	
	private void OnGUI()
	{
	}
}
