/*
 * Downloads the soundfield list as a coroutine on ExplorerManager.m, reporting progress each
 * frame. On success it replaces remoteGroups with the parsed groups; on error it logs and keeps
 * the previous array. isPulling stays true from Retrieve until the download finishes either way.
 * Parse is internal so the test assembly named below can call it with any text and address. The
 * Sort methods replace remoteGroups with a reordered array, so each soundfield's groupIndex keeps
 * pointing at its parse-time position.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
[assembly: InternalsVisibleTo("Program.Tests")]

/// <summary>
/// The server's list of soundfield groups, pulled from soundfields.xml:
/// &lt;groups&gt;&lt;group id name className teacher deadline="yyyy-MM-dd"&gt;&lt;soundfield id title artist url&gt;&lt;description&gt;...
/// A soundfield's url is its folder, relative to the list's address or absolute.
/// </summary>
public class Database {
	
	public const string URL = "http://soundfields.example/lydfelt/soundfields.xml";
	
	/// <summary>
	/// Empty, not null, until a pull succeeds.
	/// </summary>
	public RemoteSoundfieldGroup[] remoteGroups = new RemoteSoundfieldGroup[0];
	
	private bool _isPulling;
	public bool isPulling { get { return _isPulling; } }
	
	public void Retrieve () {
		_isPulling = true;
		ExplorerManager.m.StartCoroutine( Pull() );
	}
	
	private IEnumerator Pull () {
		WWW download = new WWW( URL );
		while ( !download.isDone ) {
			Global.UpdateLoadProgress( download.progress, "soundfield list" );
			yield return 0;
		}
		
		if ( download.error != null ) {
			Debug.LogError( "Database: could not pull " + URL + ": " + download.error );
		} else {
			remoteGroups = Parse( download.text, URL );
			Debug.Log( "Database: " + remoteGroups.Length + " groups, " + remoteGroups.Sum( g => g.remoteSoundfields.Length ) + " soundfields" );
		}
		_isPulling = false;
	}
	
	/// <summary>
	/// Missing texts become empty, a missing deadline DateTime.MinValue; urls end without a slash.
	/// </summary>
	internal static RemoteSoundfieldGroup[] Parse ( string xml, string address ) {
		Uri baseUri = new Uri( address );
		List<RemoteSoundfieldGroup> groups = new List<RemoteSoundfieldGroup>();
		
		foreach ( XElement g in XDocument.Parse( xml ).Root.Elements( "group" ) ) {
			RemoteSoundfieldGroup group = new RemoteSoundfieldGroup();
			// Casting a missing attribute to int? gives null, so ?? supplies 0; a present
			// non-number throws instead.
			group.id = (int?) g.Attribute( "id" ) ?? 0;
			group.name = (string) g.Attribute( "name" ) ?? "";
			group.className = (string) g.Attribute( "className" ) ?? "";
			group.teacher = (string) g.Attribute( "teacher" ) ?? "";
			string deadline = (string) g.Attribute( "deadline" );
			// A deadline that does not parse throws and ends the whole Parse. A missing one is
			// MinValue, so newest-first sorting puts that group last.
			group.deadline = deadline == null ? DateTime.MinValue : DateTime.Parse( deadline, CultureInfo.InvariantCulture );
			
			List<RemoteSoundfield> fields = new List<RemoteSoundfield>();
			foreach ( XElement f in g.Elements( "soundfield" ) ) {
				RemoteSoundfield field = new RemoteSoundfield();
				// This is the group's index in the returned array, because the group is added only
				// after its fields.
				field.groupIndex = groups.Count;
				field.groupId = group.id;
				field.id = (int?) f.Attribute( "id" ) ?? 0;
				field.title = (string) f.Attribute( "title" ) ?? "";
				field.artist = (string) f.Attribute( "artist" ) ?? "";
				field.description = (string) f.Element( "description" ) ?? "";
				field.url = new Uri( baseUri, (string) f.Attribute( "url" ) ?? "" ).AbsoluteUri.TrimEnd( '/' );
				fields.Add( field );
			}
			group.remoteSoundfields = fields.ToArray();
			groups.Add( group );
		}
		return groups.ToArray();
	}
	
	//-------------------------------------------------------------------------
	// Sorting: names without regard to case, newest first, a tie going to the next key
	
	public void SortGroupsByTime () {
		// LINQ ordering is stable, so groups that are equal on every key keep their current order.
		remoteGroups = remoteGroups.OrderByDescending( g => g.deadline ).ThenBy( g => g.name, StringComparer.OrdinalIgnoreCase ).ThenBy( g => g.className, StringComparer.OrdinalIgnoreCase ).ToArray();
	}
	
	public void SortGroupsByTeacher () {
		remoteGroups = remoteGroups.OrderBy( g => g.teacher, StringComparer.OrdinalIgnoreCase ).ThenByDescending( g => g.deadline ).ThenBy( g => g.name, StringComparer.OrdinalIgnoreCase ).ThenBy( g => g.className, StringComparer.OrdinalIgnoreCase ).ToArray();
	}
	
	public void SortGroupsBySchool () {
		remoteGroups = remoteGroups.OrderBy( g => g.name, StringComparer.OrdinalIgnoreCase ).ThenBy( g => g.className, StringComparer.OrdinalIgnoreCase ).ThenByDescending( g => g.deadline ).ToArray();
	}
}
