/*
 * Shows a localized hint box and keeps it on screen until the ship's current health equals its
 * maximum. It then removes the hint and ends the event half a second later.
 */
using UnityEngine;
using System.Collections;

public class EventHealthBar : EventBase
{
    public string textKey;

    public override IEnumerator StartEvent()
    {
        yield return 0;
        Vector2 pos = new Vector2(640, 630);
        HintBox textBox = HintBoxManager.Instance.AddHint(Localization.GetTranslation(textKey), pos, new Vector2(pos.x, GUIX.DefaultScreenHeight), 0);

        // The check is for exact equality, so the event holds here for as long as the two values
        // differ.
        while (GameGlobals.playerShipCurrentHealth != PlayerPrefsManager.shipMaxHealth)
            yield return 0;
        HintBoxManager.Instance.RemoveHint(textBox);
        yield return new WaitForSeconds(0.5f);
        EndEvent();
    }
}
