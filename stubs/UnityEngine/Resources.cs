// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.IO;

namespace UnityEngine {

// Loads text files (any extension) from the Resources folder beside the build.
public partial class Resources {
	public static Object Load(string path, Type systemTypeInstance) {
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
		if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return null;
		string name = Path.GetFileName(path);
		foreach (string file in Directory.GetFiles(dir))
			if (Path.GetFileNameWithoutExtension(file) == name) return new TextAsset { name = name, text = File.ReadAllText(file) };
		return null;
	}
}

}
