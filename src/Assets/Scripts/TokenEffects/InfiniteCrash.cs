/*
 * Lowers the board's crash threshold to a single block for a fixed time and swaps the grid
 * backlight to show it. A static counter shared by all live instances lets overlapping effects
 * stack. The first instance switches the mode on, and only the last to finish restores the
 * threshold of 3, the cursor and the backlight. EndEffect is called right away, and the coroutine
 * then keeps running as a timer until it destroys its own object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfiniteCrash : TokenEffect {
  public GameObject explosion0Prefab;
  public GameObject explosion1Prefab;
  public AudioClip sfxInfiniteCrash;
  public Material backlightMaterial;
  public Material boardMaterial;
  protected static int counter = 0;

  PuzzleBoard myBoard;

  public float durationInSeconds = 15;

  void Awake() {
    text = Localization.GetTranslation("TOKEN_NAME_INFINITECRASH");
  }

  void Start() {
    myBoard = PuzzleBoard.Instance;
    RequestEffect();
  }

  protected override IEnumerator DoEffect() {
    CustomCursor.Instance.state = CustomCursor.State.Special;

    if (audio.volume > 0.0f) {  // not muted
      audio.PlayOneShot(sfxInfiniteCrash);
    }

    Renderer bl = PuzzleBoard.Instance.transform.Find("Grid Backlight").GetComponent<Renderer>();

    if (counter == 0) {  // new crash
      myBoard.minBlocksToCrash = 1;
      if (bl) {
        bl.renderer.material = backlightMaterial;
        bl.SendMessage("PlayReverse");
      }
    } else if (counter > 0 && bl) {
      // A newer instance stops the blink so the backlight holds steady while time remains.
      bl.SendMessage("StopBlink");
    }
    ++counter;

    EndEffect();
    // With the default 15 s, blinkTime is 3, so the backlight stays steady for 12 s and blinks for
    // the last 3.
    float blinkTime = durationInSeconds * 0.2f;
    yield return new WaitForSeconds(durationInSeconds - blinkTime);

    // Only blink when this is the sole active instance.
    if (bl && counter == 1)
      bl.SendMessage("StartBlink");

    yield return new WaitForSeconds(blinkTime);

    --counter;
    if (counter == 0) {  // all infinite crash effects done
      myBoard.minBlocksToCrash = 3;
      CustomCursor.Instance.state = CustomCursor.State.MouseUp;

      if (bl) {
        bl.SendMessage("StopBlink");
        bl.SendMessage("PlayReverse");
        LerpAlpha la = bl.GetComponent<LerpAlpha>();
        yield return StartCoroutine(WaitTilFadeComplete(la));
        // after done: switch back to default backlight
        if (counter == 0) {  // make sure
          bl.renderer.material = boardMaterial;
          Color col = bl.material.GetColor("_TintColor");
          col.a = 1.0f;
          bl.material.SetColor("_TintColor", col);
        }
      }
    }

    myBoard = null;
    Destroy(gameObject);
  }

  /// waits until the fade animation has finished
  IEnumerator WaitTilFadeComplete(LerpAlpha la) {
    while (la.IsAnimating()) {
      yield return 0;
    }
  }

  public override void CleanUp() {
    //  Nothing to cleanup.
  }

  /// <summary>
  /// Clears the shared count of active instances.
  /// </summary>
  public static void ResetCounter() {
    counter = 0;
  }
}
