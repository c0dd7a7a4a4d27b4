using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the current language, read from the text asset Resources/Localization/{language}:
/// one line a key, "KEY=text", where \n stands for a line break. A key without a text comes back as itself.
/// </summary>
public class Localization
{
	private static string myMain = "English";
	private static Localization myInstance;

	private Dictionary<string, string> myTexts = new Dictionary<string, string>();

	/// <summary>The current language; its texts are read when they are first asked for.</summary>
	public static string main
	{
		get { return myMain; }
		set
		{
			if (value != myMain)
			{
				myInstance = null;
			}
			myMain = value;
		}
	}

	/// <summary>The texts of the current language.</summary>
	public static Localization instance
	{
		get
		{
			if (myInstance == null)
			{
				myInstance = new Localization(myMain);
			}
			return myInstance;
		}
	}

	private Localization(string language)
	{
		TextAsset file = (TextAsset)Resources.Load("Localization/" + language, typeof(TextAsset));
		foreach (string line in file.text.Split('\n'))
		{
			int separator = line.IndexOf('=');
			if (separator > 0)
			{
				myTexts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	/// <summary>The text of the key, or the key itself when it has none.</summary>
	public string Get(string key)
	{
		string text;
		return myTexts.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>The text of the key in the current language, or the key itself when it has none.</summary>
	public static string GetTranslation(string key)
	{
		return instance.Get(key);
	}
}
