using UnityEngine;
using System.Collections.Generic;
using Helpers;

public class Translator
{
	/// <summary>
	/// Values are parsed by name from PlayerPrefs and from the translations file, so renaming a
	/// member breaks settings and entries already stored.
	/// </summary>
	public enum Language
	{
		// NO MORE! ALWAYS UPDATE THE DICTIONARY! don't reassign. there must always be one for english (and danish)
		Danish = 0,
		English,
		Portuguese
	};
	
	// We compile for the native language
	private const Language NATIVE_LANGUAGE = Language.English;
	private const Language DEFAULT_LANGUAGE = Language.Danish;

	private const string PLAYER_PREF_LANGUAGE_KEY = "TranslatorLanguage";

	private static Translator self;
	private Language _language;
	
	// always end up with keys (danish translations) being looked up to find the value (english or foreign)
	private Dictionary<Language, Dictionary<string, string>> lookup;
	
	public Translator()
	{
		self = this;
		lookup = new Dictionary<Language, Dictionary<string, string>>();
		
		// English needs no table, because keys are already English text and Get returns them
		// unchanged.
		foreach(Language language in System.Enum.GetValues(typeof(Language)))
		{
			if(language != Language.English)
				lookup.Add(language, new Dictionary<string, string>());
		}
		
		
		TextAsset file = Resources.Load("translations", typeof(TextAsset)) as TextAsset;

		if(file == null)
		{	// we dont't want to crash during a compile or if it is missing (until we know where to build it to)
			Debug.LogWarning("FILE NOT FOUND\nTranslator depends on a text placed in the Resources folder called translations.txt");
			return;
		}

		string[] lines = Text.SplitAtLineBreaks(file.text);
		
		string logOutput;
		
		for(int i=0; i<lines.Length; i++)
		{
			// Each line holds a key, a translation and a language name, separated by tabs. Lines
			// with fewer than three fields are skipped, and the first entry for a key wins.
			string[] parts = lines[i].Split('\t');
			
			if(parts.Length < 3)
				continue;
			
			if(System.Enum.IsDefined(typeof(Language), parts[2]))
			{
				Language language = (Language)System.Enum.Parse(typeof(Language), parts[2]);
				
				// English has no table, so an English line is passed over.
				if(language == Language.English)
					continue;
				
				if( lookup[language].ContainsKey(parts[0]) )
				{
					logOutput = "Translator already contains key '" + parts[0] + "' for language '" + language + "'";
					Debug.LogWarning(logOutput);
				}
				else
				{
					lookup[language].Add(parts[0], parts[1]);
				}
			}
			else
			{
				logOutput = "Translator says: " + parts[2] + " is not a valid language.";
				Debug.LogWarning(logOutput);
			}
		}

		// A missing preference defaults to Danish. A stored name that is not a Language makes
		// Enum.Parse throw.
		if( ! PlayerPrefs.HasKey(PLAYER_PREF_LANGUAGE_KEY))
			PlayerPrefs.SetString( PLAYER_PREF_LANGUAGE_KEY, Language.Danish.ToString() );
		
		_language = (Language)System.Enum.Parse(typeof(Language), PlayerPrefs.GetString( PLAYER_PREF_LANGUAGE_KEY ) );
	}
	
	public static Language language
	{
		get
		{
			// Falls back to English before any Translator exists, so Get returns keys unchanged.
			// The setter has no such guard.
			if(self == null) return Language.English;
			return self._language;
		}
		set
		{
			self._language = value;
			PlayerPrefs.SetString(PLAYER_PREF_LANGUAGE_KEY, value.ToString());
		}
	}
	
	public static string Get(string nativeKey)
	{	// this is where it is most important never to end up without a return (equals a crash)
		
		if(language == Language.English) return nativeKey;
		
		// A missing translation returns the English key itself.
		if(self.lookup[self._language].ContainsKey(nativeKey))
		{	// then the foreign translation exists
			return self.lookup[self._language][nativeKey];
		}
		else
		{	// shamelessly return the native word if we dont' have the translation
			return nativeKey;
		}
	}
}
