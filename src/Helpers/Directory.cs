using System.Collections.Generic;
using System.IO;

namespace Helpers
{
	public static class Directory
	{
		/// <summary>
		/// Copies the folder with all its files and subfolders.
		/// </summary>
		public static void Copy(string sourceDirectory, string destinationDirectory)
		{
			System.IO.Directory.CreateDirectory(destinationDirectory);
			foreach(string file in System.IO.Directory.GetFiles(sourceDirectory))
				File.Copy(file, Path.Combine(destinationDirectory, Path.GetFileName(file)), true);
			foreach(string directory in System.IO.Directory.GetDirectories(sourceDirectory))
				Copy(directory, Path.Combine(destinationDirectory, Path.GetFileName(directory)));
		}

		public static void Move(string sourceDirectory, string destinationDirectory)
		{
			System.IO.Directory.Move(sourceDirectory, destinationDirectory);
		}

		/// <summary>
		/// The files whose extension (without the dot, compared exactly) is one of extensions; what lies in a
		/// folder named with a leading underscore (the program's own _data) is left out.
		/// </summary>
		public static string[] GetFiles(string directory, string[] extensions, bool searchSubdirectories)
		{
			SearchOption option = searchSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			List<string> files = new List<string>();
			foreach(string file in System.IO.Directory.GetFiles(directory, "*", option)) {
				if(Path.GetRelativePath(directory, file).StartsWith("_")) continue;
				string extension = Path.GetExtension(file).TrimStart('.');
				if(System.Array.IndexOf(extensions, extension) >= 0) files.Add(file);
			}
			return files.ToArray();
		}
	}
}
