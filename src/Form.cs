/*
 * Empty Start and Update on a plain class, not a MonoBehaviour.
 */
using UnityEngine;

public class Form
{
	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
}
