/*
 * When the scene starts, registers five GUI elements assigned in the Inspector with the GUI
 * manager, all on layer 0.
 */
using UnityEngine;

public class TestGUIScript : MonoBehaviour
{
    public ImageButton imageButton1;
    public GUIStaticSprite staticSprite1;
    public GUIAnimatedSprite animatedSprite1;
    public AnimatedTextLabel animatedTextLabel1;
    public SpeechBubble speechBubbleA;
    
    void Start()
    {
        GUIManager.Instance.Add(imageButton1, 0);
        GUIManager.Instance.Add(staticSprite1, 0);
        GUIManager.Instance.Add(animatedSprite1, 0);
        GUIManager.Instance.Add(animatedTextLabel1, 0);
        GUIManager.Instance.Add(speechBubbleA, 0);
    }
}
