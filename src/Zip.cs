using ICSharpCode.SharpZipLib.Zip;

public static class Zip
{
	/// <summary>
	/// Writes a zip of the folder's files and subfolders, with paths relative to the folder and names
	/// in UTF-8. ".zip" is added to a destination without it.
	/// </summary>
	public static void Compress(string sourceDirectory, string destinationFile)
	{
		if(!destinationFile.EndsWith(".zip", System.StringComparison.OrdinalIgnoreCase)) destinationFile += ".zip";
		FastZip zip = new FastZip();
		zip.UseUnicode = true;
		zip.CreateZip(destinationFile, sourceDirectory, true, null);
	}
}
