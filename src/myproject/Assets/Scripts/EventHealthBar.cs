using UnityEngine;
using System.Collections;

public class EventHealthBar : EventBase
{
    public string textKey;

    public override IEnumerator StartEvent()
    {
        yield return 0;
        Vector2 pos = new Vector2(640, 630);
        HintBox textBox = HintBoxManager.Instance.AddBox(Localization.GetTranslation(textKey), pos, HintBox.Arrow.DOWN);

        while (GameGlobals.playerShipCurrentHealth != PlayerPrefsManager.shipMaxHealth)
            yield return 0;
        HintBoxManager.Instance.RemoveBox(textBox);
        yield return new WaitForSeconds(0.5f);
        EndEvent();
    }
}
