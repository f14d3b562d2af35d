using UnityEngine;

/// <summary>
/// Empty behaviour, so attaching it does nothing.
/// </summary>
public class WebplayerTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
