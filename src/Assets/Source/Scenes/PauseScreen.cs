using UnityEngine;

/// <summary>
/// The pause of a round: while enabled (from the end of the countdown), the pause button stops the round and shows
/// the pause screen on the Pause layer, and resumes it when clicked again. A cleared or lost round is not paused.
/// </summary>
public class PauseScreen : CustomGUIComponent
{
	private static PauseScreen instance;

	public Texture2D overlayTexture;

	/// <summary>Whether the round may be paused now.</summary>
	public bool isEnabled = false;

	private bool myIsPaused = false;

	/// <summary>Gets the singleton instance.</summary>
	public static PauseScreen Instance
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

	private void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
		Messenger.Listen(typeof(GameClearMessage), OnGameEnd);
		Messenger.Listen(typeof(GameOverMessage), OnGameEnd);
	}

	private void OnDisable()
	{
		Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
		Messenger.Remove(typeof(GameClearMessage), OnGameEnd);
		Messenger.Remove(typeof(GameOverMessage), OnGameEnd);
	}

	private void OnButtonClicked(Message message)
	{
		if (isEnabled && ((ButtonClickedMessage)message).source is PauseScreenButton)
		{
			myIsPaused = !myIsPaused;
			Timer.pause = myIsPaused;
			MainGame.Instance.PauseAllActiveEntities(myIsPaused);
			new GamePauseMessage(myIsPaused);

			if (myIsPaused)
			{
				GUIManager.Instance.Add(this, (int)StateMachine.State.Pause);
			}
			else
			{
				GUIManager.Instance.Remove(this, (int)StateMachine.State.Pause);
			}
		}
	}

	private void OnGameEnd(Message message)
	{
		isEnabled = false;
	}

	public override void Draw()
	{
		GUI.DrawTexture(GUIX.fullScreenRect, overlayTexture);
	}
}
