using UnityEngine;

/// <summary>
/// Metadata for one group of remote soundfields, plus the menu bin that shows it.
/// </summary>
public class RemoteSoundfieldGroup {
	
	public RemoteSoundfield[] remoteSoundfields;
	
	public int id;
	public string name;
	public string className;
	public string teacher;
	public System.DateTime deadline;
	
	public NanoBin menuContent;
}
