/*
 * Floating health bar drawn through GUIManager on layer 0, centred horizontally over this object's
 * screen position. A sibling HPBarMouseSensor sets show on hover. While the mouse is elsewhere,
 * Update hides the bar once the hide timer is ready. Every change to show refreshes that timer.
 */
using UnityEngine;

public class HPBar : CustomGUIComponent
{
    public Texture2D emptyImage;
    public Texture2D fillImage;
    public float value;
    public float durationBeforeHide = 3.0f;

    private TimedAction showBarTimer = new TimedAction();
    private bool myShow;
    private HPBarMouseSensor myMouseSensor;

    public bool show
    {
        get { return myShow; }
        set { showBarTimer.Refresh(); myShow = value;}
    }

    void Start()
    {
        if (durationBeforeHide > 0.0f)
        {
            showBarTimer = new TimedAction(durationBeforeHide);
        }
        
        // The sensor is looked up among the parent's children; without one, Update never hides the
        // bar.
        myMouseSensor = transform.parent.GetComponentInChildren<HPBarMouseSensor>();
        GUIManager.Instance.Add(this, 0);
    }

    void SetValue(float value)
    {
        this.value = value;
    }

    void Update()
    {
        if (durationBeforeHide >= 0.0f && myMouseSensor && !myMouseSensor.IsMouseOver && showBarTimer.Ready(Timer.deltaTime))
        {
            show = false;
        }
    }

    public override void Draw()
    {
        if (this == null)
        {
            GUIManager.Instance.Remove(this, 0);
            return;
        }

        if (!show) return;

        Rect newRect = rect;

        // The screen point is divided by guiScale and offset by screenStartX to reach GUI space. y
        // is flipped because screen y grows upward while GUI y grows downward.
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        pos /= GUIManager.Instance.guiScale;
        newRect.x = pos.x - GUIManager.Instance.screenStartX - newRect.width * 0.5f;
        newRect.y = GUIX.DefaultScreenHeight - pos.y;

        GUI.DrawTexture(newRect, emptyImage);

        float clampedValue = Mathf.Clamp01(value);
        float x = newRect.x;
        float y = newRect.y;
        float width = newRect.width * clampedValue;
        float height = newRect.height;

        Rect overlayFillRect = new Rect(x, y, width, height);

        // The group clips to the filled width while the fill texture keeps the full width, so the
        // fill is cropped rather than squeezed. With value 0.4 on a 100-wide bar, the left 40
        // pixels show.
        GUI.BeginGroup(overlayFillRect);
        {
            Rect offset = new Rect(0, 0, newRect.width, newRect.height);
            GUI.DrawTexture(offset, fillImage);
        }
        GUI.EndGroup();
    }
}
