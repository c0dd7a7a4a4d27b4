using UnityEngine;

/// <summary>
/// Textuurkanpje dat een textstring tekent naar het scherm als een knop waarop geklikt kan worden.
/// </summary>
public class TextButton : CustomGUIComponent
{
    /// <summary>
    /// Het plaatje dat rond de tekst getekend wordt.
    /// </summary>
    public Texture2D normalImage;

    /// <summary>
    /// Het plaatje dat rond de tekst getekend wordt als er wordt op de knop geklikt.
    /// </summary>
    public Texture2D activeImage;

    /// <summary>
    /// Het plaatje dat rond de tekst getekend wordt als er over de knop wordt gezweefd met de muis.
    /// </summary>
    public Texture2D hoverImage;

    /// <summary>
    /// De informatie voor de stijl van de tekst.
    /// </summary>
    public GUIStyle buttonStyle;

    /// <summary>
    /// De tekst van de knop.
    /// </summary>
    public string text;

    /// <summary>
    /// Het geluid dat wordt afgespeeld als er op de knop geklikt wordt.
    /// </summary>
    public AudioClip mouseClickSound;

    /// <summary>
    /// Het geluid dat wordt afgespeeld als er over de knop wordt gezweefd met de muis.
    /// </summary>
    public AudioClip mouseHoverSound;

    /// <summary>
    /// Bevat <code>true</code> als er over de knop wordt gezweefd met de muis, anders <code>false</code>.
    /// </summary>
    private bool _hovered = false;

    /// <summary>
    /// Bevat <code>true</code> als er op de knop kan worden geklikt, anders <code>false</code>.
    /// </summary>
    private bool canClick = true;

    /// <summary>
    /// Bevat <code>true</code> als de knop zichtbaar is, anders <code>false</code>.
    /// </summary>
    private bool _visible = true;

    /// <summary>
    /// Controleert of er op de knop geklikt kan worden.
    /// </summary>
    public bool enable
    {
        get { return canClick; }
        set { canClick = value; }
    }

    /// <summary>
    /// Controleert of de knop zichtbaar is.
    /// </summary>
    public bool visible
    {
        get { return _visible; }
        set { _visible = value; }
    }
    /// <summary>
    /// Wordt één keer opgeroepen als het eerste frame in het spel wordt getekend.
    /// Tekent de texturen van de knop.
    /// </summary>
    void Start()
    {
        // Only the textures that are set replace a background; the others keep what buttonStyle
        // already had. The GUIStyle is changed in place, so anything sharing it sees the change.
        if (normalImage)
        {
            buttonStyle.normal.background = normalImage;
        }
        if (activeImage)
        {
            buttonStyle.active.background = activeImage;
        }
        if (hoverImage)
        {
            buttonStyle.hover.background = hoverImage;
        }
    }

    /// <summary>
    /// Wordt steeds opgeroepen als er een nieuw frame wordt getekend in het spel.
    /// Tekent de knop mits er niet verborgen wordt.
    /// </summary>
    public override void Draw()
    {
        // A hidden button draws nothing, so it cannot be clicked and plays no sounds.
        if (!visible)
            return;

        Rect src = rect;

        if (enable)
        {
            if (OnHover)
            {
                // _hovered makes the hover sound play once when the mouse enters, not on every
                // frame it stays over the button.
                if (_hovered == false)
                {
                    // A volume of 0 skips the sound.
                    if (mouseHoverSound && audio.volume > 0)
                    {
                        audio.PlayOneShot(mouseHoverSound);
                    }
                    _hovered = true;
                }
            }
            else
            {
                // Cleared on leaving, so the next entry plays the sound again.
                _hovered = false;
            }

            if (GUI.Button(src, text, buttonStyle))
            {
                if (mouseClickSound && audio.volume > 0)
                {
                    audio.PlayOneShot(mouseClickSound);
                }

                // The object is not kept; only its construction matters here.
                new ButtonClickedMessage(this);
            }
        }
        else
        {
            // A disabled button is drawn as a label in the same style, so it looks alike but never
            // reacts. _hovered is not updated here and keeps its last value.
            GUI.Label(src, text, buttonStyle);
        }

    }
}
