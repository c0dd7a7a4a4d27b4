/*
 * Runs the new-player name screen. It shows the name pop-up on GUI layer 0, waits for a
 * UserEnterNameMessage, and then replaces any stored players with one new player under that name.
 * If the name is a duplicate, an error pop-up opens on layer 2 and input to layer 0 is turned off
 * until the pop-up is dismissed. On success it fades out and loads the level-selection scene.
 */
using UnityEngine;
using System.Collections;

public class EnterName : MonoBehaviour {
	public PopUpEnterName enterName;
	public AudioClip sfxWindow;
	
	public ErrorPopup errorPopup;
	private string myUserName = "";
	
	private void OnEnable() {
		Messenger.Listen(typeof(UserEnterNameMessage), new Messenger.ReceiveMessageDelegate(OnUserEnterName));
		Messenger.Listen(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
	}

	private void OnDisable() {
		Messenger.Remove(typeof(UserEnterNameMessage), new Messenger.ReceiveMessageDelegate(OnUserEnterName));
		Messenger.Remove(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
	}
	
	/// <summary>
	/// Clicks are ignored while the error pop-up is moving in or out, so OK cannot start a second
	/// hide mid-animation.
	/// </summary>
	private void OnButtonClicked(Message message) {
		if (errorPopup.IsAnimating())
			return;
		
		ButtonClickedMessage buttonClickedMessage = (ButtonClickedMessage)message;

		if (buttonClickedMessage.source == errorPopup.buttonOk)
		{
			StartCoroutine(HideErrorPopup());
		}
	}
	
	/// <summary>
	/// Empty names are dropped here, so Proceed only ever runs with a non-empty name.
	/// </summary>
	private void OnUserEnterName(Message message) {
		UserEnterNameMessage myMessage = (UserEnterNameMessage)message;
		myUserName = myMessage.userName;
		
		if (myUserName.Length != 0)
		{
			Proceed();
		}
	}
	
	private void Start() {
		enterName.rect = GUIManager.GetCenterRectForDimension(enterName.rect.width, enterName.rect.height);
		GUIManager.Instance.Add(enterName, 0);
		
		if (audio.volume > 0)
			audio.PlayOneShot(sfxWindow);	
	}
	
	/// <summary>
	/// Layer 0 is disabled so the name pop-up underneath cannot be clicked while the error is shown
	/// on layer 2.
	/// </summary>
	private void ShowErrorPopup() {
		errorPopup.Show();
		GUIManager.Instance.SetLayerEnabled(0, false);
		GUIManager.Instance.SetLayerEnabled(2, true);
		GUIManager.Instance.Add(errorPopup, 2);
	}
	
	/// <summary>
	/// Layers are only swapped back after the hide animation's duration, so the pop-up stays
	/// visible while it animates out.
	/// </summary>
	IEnumerator HideErrorPopup() {
		errorPopup.Hide();
		yield return new WaitForSeconds(errorPopup.AnimateDuration());
		
		GUIManager.Instance.SetLayerEnabled(0, true);
		GUIManager.Instance.SetLayerEnabled(2, false);
		GUIManager.Instance.Remove(errorPopup, 2);
	}
	
	private void Proceed()
	{
		// Deletes the player stored at index PlayerCount on each pass, looping until the count is
		// zero.
		while (PlayerPrefsManager.PlayerCount > 0)
		{
			PlayerPrefsManager.DeleteFromPlayerPrefs(PlayerPrefsManager.PlayerCount);
		}
		
		try
		{
			// If this throws DuplicateNameException, the message below is never published and the
			// name pop-up stays on screen.
			PlayerPrefsManager.CreateNewPlayer(myUserName);
			new PlayerCreatedMessage(myUserName);
			GUIManager.Instance.Remove(this.enterName, 0);
			StartCoroutine(Exit());
		}
		catch (DuplicateNameException e)
		{
			errorPopup.SetText(e.Message + " ");
			ShowErrorPopup();
		}
	}
	
	/// <summary>
	/// Resets progress to environment 1, level 1, and starts a one-second camera fade. It then
	/// waits 1.5 seconds, so the fade finishes before the music stops and the scene changes.
	/// </summary>
	IEnumerator Exit()
	{
		PlayerPrefsManager.CurrentEnv = 1;
		PlayerPrefsManager.CurrentLevel = 1;
		PlayerPrefsManager.justStartedNew = true;		
		
		Camera.main.SendMessage("FadeOut", 1.0f);
		yield return new WaitForSeconds(1.5f);
		BGM.Instance.StopAndDestroy();
		Application.LoadLevel("LevelSelection 1");
	}
}
