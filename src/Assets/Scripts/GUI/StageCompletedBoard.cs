/*
 * Stage-completed card: a monster image behind a card box, with a text label and replay and next
 * buttons placed inside the card. Replay reloads the current level and Next loads the level
 * selection.
 */
using UnityEngine;

public class StageCompletedBoard : CustomGUIComponent
{
    public Texture2D cardBox;
    public Texture2D monster;
    public Rect monsterRect;
    public ImageButton buttonReplay;
    public ImageButton buttonNext;
    public string text;
    public Rect textRect;
    public GUIStyle textStyle;

    void Awake()
    {
        Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
    }

    void OnDisable()
    {
        Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
    }

    void OnButtonClicked(Message message)
    {
        ButtonClickedMessage m = (ButtonClickedMessage)message;

        if (m.source == buttonReplay)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else if (m.source == buttonNext)
        {
            Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
        }
    }

    void Start()
    {

    }

    public override void Draw()
    {
        Rect newRect = rect;

        // monsterRect is relative to the card, so it is shifted by the card's origin. Drawing it
        // before the card box puts it behind.
        Rect mobRect = monsterRect;
        mobRect.x += newRect.x;
        mobRect.y += newRect.y;
        GUI.DrawTexture(mobRect, monster);

        GUI.DrawTexture(newRect, cardBox);

        // Inside the group, textRect and the buttons' own rects are measured from the card's
        // top-left corner.
        GUI.BeginGroup(newRect);
        GUI.Label(textRect, text, textStyle);
        buttonReplay.Draw();
        buttonNext.Draw();
        GUI.EndGroup();
    }
}
