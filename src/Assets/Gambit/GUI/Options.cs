/*
 * Hosts the options screen and its OK and Back buttons on GUI layer 0. OK saves the current
 * settings, Back restores the values captured when the screen opened, and both then return to the
 * main menu. After the first of these clicks, later clicks are ignored.
 */
using UnityEngine;

public class Options : MonoBehaviour {
	public CustomGUIComponent optionsScreen;
	public ImageButton fullScreenBtn, okBtn, backBtn;
	
	private bool disableInput;
	
	private OptionsScreen myOptionsScreen;
	
	private void OnEnable() {
		Messenger.Listen(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
	}
	
	private void OnDisable() {
		Messenger.Remove(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
	}
	
	private void Start() {
		InitLocalizedText();
		GUIManager.Instance.Add(optionsScreen, 0);
		GUIManager.Instance.Add(okBtn, 0);		
		GUIManager.Instance.Add(backBtn, 0);
		
		disableInput = false;
		// OptionsScreen is looked up on the options component's children; OnButtonClicked needs it
		// before the first OK or Back click.
		myOptionsScreen = optionsScreen.GetComponentInChildren<OptionsScreen>();
	}
	
	private void OnButtonClicked(Message message) {
		if (disableInput)
			return;
		
		ButtonClickedMessage buttonClickedMessage = (ButtonClickedMessage)message;
		
		if (buttonClickedMessage.source == okBtn)
		{
			// Set before the scene load so a second click arriving before the load cannot apply or
			// revert again.
			disableInput = true;
			myOptionsScreen.ApplySettings();
			Application.LoadLevel("MainMenu");
		}
		else if (buttonClickedMessage.source == backBtn)
		{
			disableInput = true;
			myOptionsScreen.RevertSettings();
			Application.LoadLevel("MainMenu");
		}
	}
	
	private void Update() {
			
	}	
	
	/// <summary>
	/// The text assigned in the inspector serves as the translation key and is replaced by its
	/// translation.
	/// </summary>
	private void InitLocalizedText()
	{
		okBtn.text = Localization.GetTranslation(okBtn.text);
		backBtn.text = Localization.GetTranslation(backBtn.text);
	}
}
