// Stand-in for the Kongregate web page, which is not rebuilt: the page functions that the game calls
// with Application.ExternalCall, answering the sign-in and keeping the submitted scores.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Kongregate page around the game: "kongregateUnitySupport.initAPI" signs the user in and answers the
/// named loader object with SendMessage(callback, "userId|userName|authToken"); "kongregate.stats.submit"
/// keeps the stat's value and writes it out, as the page's console would. The user is the KONGREGATE_USER setting; with none, the sign-in is never answered.
/// </summary>
public static class KongregatePage
{
	/// <summary>The signed-in user's name, or null for a visitor who is not signed in.</summary>
	internal static string user = Environment.GetEnvironmentVariable("KONGREGATE_USER");

	/// <summary>The values submitted for each stat, in order.</summary>
	internal static readonly Dictionary<string, List<uint>> scores = new Dictionary<string, List<uint>>();

	/// <summary>Installs the page's functions where the game's ExternalCall finds them.</summary>
	public static void Install()
	{
		Application.page["kongregateUnitySupport.initAPI"] = InitApi;
		Application.page["kongregate.stats.submit"] = Submit;
	}

	private static void InitApi(object[] args)
	{
		if (user == null) return;
		GameObject loader = GameObject.Find((string)args[0]);
		// The id is always 1 and the token fixed; the real page sends the user's own.
		if (loader != null) loader.SendMessage((string)args[1], "1|" + user + "|kongregate-stand-in-token");
	}

	private static void Submit(object[] args)
	{
		string stat = (string)args[0];
		if (!scores.ContainsKey(stat)) scores[stat] = new List<uint>();
		scores[stat].Add(Convert.ToUInt32(args[1]));
		Console.WriteLine("kongregate.stats.submit " + stat + " " + args[1]);
	}
}
