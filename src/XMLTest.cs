/*
 * Round-trips a TestClass through GreedyXmlSerializer: writes it to test.xml beside the data
 * folder, reads the file back as text, deserializes it and logs the number.
 */
using System.IO;

using UnityEngine;

public class XMLTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		string filePath = Application.dataPath + "/../test.xml";
		
		Debug.Log(filePath);
		
		TestClass test = new TestClass();
		
		test.testNumber = 12.5f;
		
		GreedyXmlSerializer serialiser = new GreedyXmlSerializer();
		serialiser.Serialize(test, filePath);
		
		StreamReader reader = new StreamReader(filePath);
		string xml = reader.ReadToEnd();
		reader.Close();
		
		TestClass deserialized = (TestClass)serialiser.Deserialize(xml);
		
		Debug.Log("deserialized: " + deserialized.testNumber);
	}
	
	private class TestClass
	{
		public float testNumber;
	}

}
