/*
 * Compresses a fixed folder inside the studio workspace into a sibling .zip of the same name,
 * logging an error and stopping if the folder is missing.
 */
using UnityEngine;
using System.IO;

public class ZipTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Debug.Log(StudioWorkspace.directoryPath);
		
		string sourcePath = StudioWorkspace.directoryPath + "/" + "untitled folder ååå";
		
		if(!Directory.Exists(sourcePath))
		{
			Debug.LogError("Directory does not exist: " + sourcePath);
			return;
		}
		
		string destinationPath = sourcePath + ".zip";
		
		Zip.Compress(sourcePath, destinationPath);

		Debug.Log("DONE");

	}

}
