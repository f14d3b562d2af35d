using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the scene's SoundPlayers: one for each sound of the active soundfield, under the
/// gardener's sound bin.
/// </summary>
public class Conductor : MonoBehaviour {
	public ParticleEmitter soundParticleEmitter;
	public List<SoundPlayer> players = new List<SoundPlayer>();

	private Gardener gardener;
	private PatchTerrain terrain;

	/// <summary>
	/// Finds the gardener and terrain while they are still active; the explorer deactivates the
	/// gardener right after.
	/// </summary>
	public void Init() {
		gardener = FindObjectOfType(typeof(Gardener)) as Gardener;
		terrain = FindObjectOfType(typeof(PatchTerrain)) as PatchTerrain;
		players.Clear();
	}

	public void PrepareForSoundfield(Soundfield soundfield) {
		foreach (Sound sound in soundfield.sounds) {
			SummonPlayerDynamically(sound);
		}
		Debug.Log("Conductor: " + players.Count + " players for " + soundfield.title);
	}

	public SoundPlayer SummonPlayerDynamically(Sound sound) {
		GameObject playerObject = new GameObject(sound.name);
		playerObject.transform.parent = gardener.soundBin.transform;
		SoundPlayer player = playerObject.AddComponent<SoundPlayer>();
		player.Init(sound, terrain);
		players.Add(player);
		return player;
	}

	public SoundPlayer GetPlayer(Sound sound) {
		return players.Find(delegate(SoundPlayer player) { return player.sound == sound; });
	}

	public void DismissPlayer(SoundPlayer player) {
		if (player == null)
			return;
		players.Remove(player);
		Destroy(player.gameObject);
	}

	public void DismissPlayers() {
		foreach (SoundPlayer player in players) {
			Destroy(player.gameObject);
		}
		players.Clear();
	}

	/// <summary>
	/// Silences every player at once, e.g. when the field is left for the menu.
	/// </summary>
	public void ClearAudiblePlayers() {
		foreach (SoundPlayer player in players) {
			player.Silence();
		}
	}
}
