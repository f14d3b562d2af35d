/*
 * Names a load step with its message and fractional progress.
 */
using UnityEngine;

public class Progress
{
	public string name;
	public string message;
	public float interpolator;
	
	
	public Progress(string name)
	{
		this.name = name;
	}
}
