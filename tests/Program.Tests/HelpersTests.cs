/*
 * Tests Danish-letter round trips through ASCII-safe sound file names and display names, a
 * soundfield's XML save and load, and zipping a folder. The XML test points the static
 * Application.dataPath at a temporary folder, and each test deletes its temporary folder in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs tests that share this collection name one at a time, so tests setting the static
/// Application.dataPath don't overlap.
/// </summary>
[Collection("Application.dataPath")]
public class HelpersTests {
	[Fact]
	public void DanishNamesSurviveTheFileNameRoundTrip() {
		// The workspace renames files to ASCII-safe names on every sync; the studio shows them back.
		string root = Path.Combine(Path.GetTempPath(), "helpers-text-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(root);
		try {
			string[] names = new string[] { "Blå bølge over Ærø.wav", "Michael søger åen.wav", "aæ Aå ~uAB 日本 é.wav", "vind.wav" };
			string[] paths = new string[names.Length];
			for (int i = 0; i < names.Length; i++) {
				// The paths are joined with "/" so that the string comparisons below match
				// exactly.
				paths[i] = root + "/" + names[i];
				File.WriteAllText(paths[i], names[i]);
			}

			// The array is rewritten in place with the renamed paths, and the asserts read the new
			// names from it.
			StudioWorkspace.EnsureASCIISafeFileNames(paths);

			Assert.Equal(root + "/Blaa boelge over Aeroe.wav", paths[0]);
			Assert.Equal(root + "/vind.wav", paths[3]);
			for (int i = 0; i < names.Length; i++) {
				string fileName = Path.GetFileName(paths[i]);
				// [ -~] is printable ASCII, from space (0x20) to tilde (0x7E).
				Assert.Matches("^[ -~]*$", fileName);
				// Each file still holds its original name, so it was moved rather than recreated.
				Assert.Equal(names[i], File.ReadAllText(paths[i]));
				// The display name must give back the original name without its extension, even
				// though only the ASCII name is stored.
				Assert.Equal(Path.GetFileNameWithoutExtension(names[i]), new Sound(fileName).GetTruncatedName(100));
			}
			// A second sync finds nothing left to rename.
			string[] again = (string[])paths.Clone();
			StudioWorkspace.EnsureASCIISafeFileNames(again);
			// paths was cloned before the call, so this shows that the second call changed
			// nothing.
			Assert.Equal(paths, again);
		} finally {
			Directory.Delete(root, true);
		}
		// The conversion also works on text alone: "oe" becomes "ø" and "ae" becomes "æ".
		Assert.Equal("Grafikkortet understøtter ikke fuldskærmseffeker", Helpers.Text.ASCIIToUTF8("Grafikkortet understoetter ikke fuldskaermseffeker"));
	}

	[Fact]
	public void SoundNamesAreShownCutToTheLabelLength() {
		string name = "Lydvandring gennem den gamle købstad ved åen";
		Sound sound = new Sound(Helpers.Text.UTF8ToASCII(name) + ".wav");

		// The first 30 characters end with "k", just before "ø". The cut is counted on the
		// restored name, not on the longer ASCII form with its "oe".
		Assert.Equal(name.Substring(0, 30), sound.GetTruncatedName(30));
		Assert.Equal("vind", new Sound("vind.wav").GetTruncatedName(30));
	}

	[Fact]
	public void SoundfieldReadsBackWhatItSaved() {
		string root = Path.Combine(Path.GetTempPath(), "helpers-xml-" + Guid.NewGuid().ToString("N"));
		// filePath is read later and its folder created, so SaveXml writes under this temporary
		// root.
		Application.dataPath = root + "/App/Data";
		try {
			Soundfield field = new Soundfield(Helpers.Text.UTF8ToASCII("Blå bølge"));
			// & and < must be escaped in the XML and restored on load.
			field.artistName = "Åse & Ødegård <3>";
			// 0.1f + 0.2f and 0.123456789f need every digit of the float to survive as text,
			// because the comparisons are exact.
			field.startPosition = new Vect2(0.25f, 0.1f + 0.2f);
			Sound wind = new Sound("vind.wav", field);
			wind.volume = 0.3f;
			wind.pitch = 1.7f;
			wind.normalizedPosition = new Vect2(0.123456789f, 0.9f);
			wind.normalizedRadius = 0.33f;
			wind.usingPause = true;
			wind.minPause = 1.5f;
			wind.maxPause = 7.25f;
			field.sounds.Add(wind);
			// A second sound left at its defaults.
			field.sounds.Add(new Sound("hav.aif", field));
			string filePath = field.filePath;
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));

			field.SaveXml();
			Soundfield loaded = Soundfield.LoadXml(File.ReadAllText(filePath));

			Assert.Equal(field.title, loaded.title);
			Assert.Equal(field.artistName, loaded.artistName);
			Assert.Equal(field.startPosition.x, loaded.startPosition.x);
			Assert.Equal(field.startPosition.y, loaded.startPosition.y);
			Assert.Equal(2, loaded.sounds.Count);
			for (int i = 0; i < 2; i++) {
				Sound saved = (Sound)field.sounds[i];
				Sound read = (Sound)loaded.sounds[i];
				Assert.Equal(saved.fileName, read.fileName);
				Assert.Equal(saved.normalizedPosition.x, read.normalizedPosition.x);
				Assert.Equal(saved.normalizedPosition.y, read.normalizedPosition.y);
				Assert.Equal(saved.volume, read.volume);
				Assert.Equal(saved.pitch, read.pitch);
				Assert.Equal(saved.normalizedRadius, read.normalizedRadius);
				Assert.Equal(saved.usingPause, read.usingPause);
				Assert.Equal(saved.minPause, read.minPause);
				Assert.Equal(saved.maxPause, read.maxPause);
			}
		} finally {
			// The folder may not exist if the test failed before SaveXml ran, so the delete is
			// guarded.
			if (Directory.Exists(root)) Directory.Delete(root, true);
		}
	}

	[Fact]
	public void ZipHoldsTheFolderFilesWithRelativeNames() {
		string root = Path.Combine(Path.GetTempPath(), "helpers-zip-" + Guid.NewGuid().ToString("N"));
		string source = Path.Combine(root, "untitled folder ååå");
		try {
			Directory.CreateDirectory(Path.Combine(source, "_data", "sounds"));
			File.WriteAllText(Path.Combine(source, "_data", "soundfield.xml"), "<object/>");
			File.WriteAllText(Path.Combine(source, "_data", "sounds", "bølge.ogg"), "ogg");

			// Entries are named relative to source with "/" separators, as the assert below
			// expects.
			Zip.Compress(source, source + ".zip");

			List<string> names = new List<string>();
			using (ZipFile zip = new ZipFile(source + ".zip")) {
				foreach (ZipEntry entry in zip) {
					if (entry.IsFile) names.Add(entry.Name);
				}
				// Looking the entry up by its non-ASCII name shows that the name and its contents
				// come back intact.
				Assert.Equal("ogg", new StreamReader(zip.GetInputStream(zip.GetEntry("_data/sounds/bølge.ogg"))).ReadToEnd());
			}
			// The order of entries in the archive isn't fixed, so the names are sorted before
			// comparing.
			names.Sort(StringComparer.Ordinal);
			Assert.Equal(new string[] { "_data/soundfield.xml", "_data/sounds/bølge.ogg" }, names);

			// The export names its destination without an extension.
			Zip.Compress(source, Path.Combine(root, "Felt (140305_120001)"));
			Assert.True(File.Exists(Path.Combine(root, "Felt (140305_120001).zip")));
		} finally {
			Directory.Delete(root, true);
		}
	}
}
