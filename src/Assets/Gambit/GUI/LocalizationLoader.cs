using UnityEngine;

/// <summary>
/// Loads the texts of the current language while the splash screen shows, so that the menus have them at once.
/// </summary>
public class LocalizationLoader : MonoBehaviour
{
	private static LocalizationLoader instance;

	private bool myIsDone = false;

	/// <summary>Gets the singleton instance.</summary>
	public static LocalizationLoader Instance
	{
		get
		{
			if (instance == null)
			{
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}

	/// <summary>Whether the texts are loaded.</summary>
	public bool isDone
	{
		get { return myIsDone; }
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		myIsDone = Localization.instance != null;
	}
}
