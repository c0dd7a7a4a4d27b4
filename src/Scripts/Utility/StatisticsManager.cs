using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scores online: the game's link to Kongregate, the web page that holds it. Init asks the page to sign the user in
/// ("kongregateUnitySupport.initAPI"); the page answers the loader object, whose OnKongregateAPILoaded hands on
/// "userId|userName|authToken". Once signed in, scores go to the page's stats ("kongregate.stats.submit").
/// </summary>
public class StatisticsManager : IStatisticsInterface
{
	private static StatisticsManager instance;

	private string myLoaderObjectName;
	private bool myIsOnKongregate = false;
	private string myUserName = "Guest";
	private Dictionary<string, uint> myScores = new Dictionary<string, uint>();

	/// <summary>Gets the singleton instance.</summary>
	public static StatisticsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new StatisticsManager();
			}
			return instance;
		}
	}

	/// <summary>Names the scene object that the page answers, with OnKongregateAPILoaded.</summary>
	public void SetLoaderObjectName(string name)
	{
		myLoaderObjectName = name;
	}

	/// <summary>Asks the page to sign the user in; until it answers, the game is not on Kongregate.</summary>
	public void Init()
	{
		myIsOnKongregate = false;
		Application.ExternalCall("kongregateUnitySupport.initAPI", myLoaderObjectName, "OnKongregateAPILoaded");
	}

	/// <summary>Whether the page has signed the user in.</summary>
	public bool IsOnKongregate
	{
		get { return myIsOnKongregate; }
	}

	/// <summary>The page's answer to the sign-in: "userId|userName|authToken".</summary>
	public void OnKongregateAPILoaded(string userInfoString)
	{
		myUserName = userInfoString.Split('|')[1];
		myIsOnKongregate = true;
	}

	/// <summary>The signed-in user's name, "Guest" when not signed in.</summary>
	public string UserName
	{
		get { return myUserName; }
	}

	/// <summary>Submits a stat's value to the page when signed in, and keeps it as the stat's last value.</summary>
	public void SubmitScore(string name, uint amount)
	{
		myScores[name] = amount;
		if (myIsOnKongregate)
		{
			Application.ExternalCall("kongregate.stats.submit", name, amount);
		}
	}

	/// <summary>The last value submitted for the stat, 0 if none.</summary>
	public uint GetScore(string name)
	{
		uint amount;
		myScores.TryGetValue(name, out amount);
		return amount;
	}
}
