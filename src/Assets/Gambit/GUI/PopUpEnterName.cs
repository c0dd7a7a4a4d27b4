/*
 * Name entry pop-up. Draw renders a text field that keeps focus, rejects input past maxLength and
 * keeps only ASCII letters, digits and spaces. OK trims the name and publishes a
 * UserEnterNameMessage if anything is left, while Cancel returns to the main menu. Update plays a
 * typing sound on each key press, or an error sound once after an overflow.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class PopUpEnterName : CustomGUIComponent {
	public Texture2D cardBox;
	public int maxLength;
	public Rect nameRect;
	public GUIStyle textStyle;
	public TextLabel caption;
	public TextLabel warning;
	public ImageButton buttonCancel;
	public ImageButton buttonOk;
	public AudioClip sfxTyping;
	public AudioClip sfxError;
	
	private string myName = Localization.GetTranslation("MENU_ENTERNAME_PLAYER");
	private bool myNameOk = true;

	private void Awake() {
		Messenger.Listen(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
		
		// In the editor, a translated default name too long for the field is replaced by the
		// statistics user name.
		if (Application.isEditor && myName.Length > maxLength)
		{
			myName = StatisticsManager.Instance.UserName;
		}
	}
	
	private void OnDisable() {
		Messenger.Remove(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
	}
	
	private void OnButtonClicked(Message message) {
		ButtonClickedMessage buttonClickedMessage = (ButtonClickedMessage)message;
		
		if (buttonClickedMessage.source == buttonOk)
		{
			// Trimming happens only here, so spaces typed inside or at the ends of the field
			// remain until OK is pressed.
			myName = myName.Trim();
			
			if (myName.Length != 0)
			{
				new UserEnterNameMessage(myName);
			}
		}
		else if (buttonClickedMessage.source == buttonCancel)
		{
			Application.LoadLevel("MainMenu");
		}
	}
	
	public string userInput {
		get { return myName; }
	}
	
	private void Start() {
		InitLocalizedText();
	}
	
	private void Update() {
		if (Input.anyKeyDown && 
			!Input.GetMouseButtonDown(0) && 
			!Input.GetMouseButtonDown(1) && 
			!Input.GetMouseButtonDown(2) &&
			!Input.GetMouseButtonDown(3))
		{
			// myNameOk is cleared in Draw when input overflows, so the next key press plays the
			// error sound instead of the typing sound.
			if (!myNameOk)
			{
				audio.PlayOneShot(sfxError);
				myNameOk = true;
			}
			else if (audio.volume > 0)
				audio.PlayOneShot(sfxTyping);
		}
	}
	
	public override void Draw() {
		Rect boxRect = rect;
		
		GUI.DrawTexture(boxRect, cardBox);

		GUI.BeginGroup(boxRect);
		caption.Draw();
		warning.Draw();		

		GUI.skin.textField.font = textStyle.font;
		GUI.skin.textField.padding = textStyle.padding;
		GUI.SetNextControlName("MyTextField");
		
		string tempName = myName;
		// The field accepts one character more than maxLength so that overflow can be detected;
		// the text is then rolled back to its value before this edit.
		myName = GUI.TextField(nameRect, myName, maxLength + 1);
		
		if (myName.Length > maxLength)
		{
			myNameOk = false;
			myName = tempName;
		}
		
		GUI.FocusControl("MyTextField");
		
		// Check for Enter key press
		myName = myName.Replace("\r", "");
		myName = myName.Replace("\n", "");
		
		// Strip the string as well
		myName = StripString(myName);
		
		buttonCancel.Draw();
		buttonOk.Draw();
		
		GUI.EndGroup();
	}
	
	private void InitLocalizedText()
	{
		buttonOk.text = Localization.GetTranslation(buttonOk.text);
		buttonCancel.text = Localization.GetTranslation(buttonCancel.text);
		caption.text = Localization.GetTranslation(caption.text);
		warning.text = Localization.GetTranslation(warning.text);
	}
	
	private string StripString(string targetString)
	{
		Regex r = new Regex("[^a-zA-Z0-9 ]");
		return r.Replace(targetString, "");
	}
}
