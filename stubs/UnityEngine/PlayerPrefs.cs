// Stand-in for the engine: a plain replacement that lets the project's code run.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

// Kept in PlayerPrefs.json in the player's data folder (two levels above Application.dataPath).
public partial class PlayerPrefs {
	static Dictionary<string, string> _values;

	public static void DeleteKey(string key) { if (Values().Remove(key)) Save(); }
	public static string GetString(string key) { return Values().TryGetValue(key, out string value) ? value : ""; }
	public static bool HasKey(string key) { return Values().ContainsKey(key); }
	public static void SetString(string key, string value) { Values()[key] = value; Save(); }

	static string FilePath { get { return Application.dataPath == null ? null : Path.GetFullPath(Path.Combine(Application.dataPath, "..", "..", "PlayerPrefs.json")); } }
	static Dictionary<string, string> Values() {
		if (_values == null) {
			string file = FilePath;
			_values = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}
		return _values;
	}
	static void Save() {
		if (FilePath != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
	}
}

}
