/*
 * Slows the refill of the puzzle stash by multiplying its fillDelay for a fixed time, with clock
 * and glow animations. A static counter shared by all instances means only the first scales
 * fillDelay up and only the last divides it back, so overlapping effects don't compound. Start
 * hides the visuals and calls RequestEffect. DoEffect calls EndEffect early, then times the
 * slow-down and finally destroys its own object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlowPuzzleBoard : TokenEffect {
  public GameObject explosion0Prefab;
  public GameObject explosion1Prefab;
  public AudioClip sfxSlowEffect;
  public GameObject slowClockStart;
  public GameObject slowClockStop;
  public GameObject stashGlow;
  protected static int counter = 0;

  PuzzleStash myStash;

  public float durationInSeconds = 15;  // how long effect will last
  // fillDelay will be multiplied by this, so larger multiplier => longer delay
  public float multiplier = 10;

  void Awake() {
    text = Localization.GetTranslation("TOKEN_NAME_SLOW");
  }

  void Start() {
    myStash = PuzzleStash.Instance;
    // These visuals stay hidden until the effect actually runs.
    if (slowClockStart) slowClockStart.renderer.enabled = false;
    if (stashGlow) stashGlow.renderer.enabled = false;
    RequestEffect();
  }

  protected override IEnumerator DoEffect() {
    if (audio.volume > 0.0f) {  // not muted
      audio.PlayOneShot(sfxSlowEffect);
    }

    if (slowClockStart) {
      slowClockStart.renderer.enabled = true;
      slowClockStart.SendMessage("Play");
    }
    if (stashGlow) {
      stashGlow.renderer.enabled = true;
      stashGlow.SendMessage("PlayReverse");
    }

    Vector3 blockPos = Vector3.zero;
    for (int i = 0; i < PuzzleBoard.NCOL; ++i) {  // fire slow ball effect
      // Stash grid positions are local, so TransformPoint converts them to world space for the
      // explosions.
      blockPos = myStash.transform.TransformPoint(myStash.GridToPuzzleSpace(i, 0));
      Instantiate(explosion0Prefab, blockPos - Vector3.forward, Quaternion.identity);
      Instantiate(explosion1Prefab, blockPos - Vector3.forward, Quaternion.identity);
    }

    if (counter == 0) {
      myStash.fillDelay *= multiplier;
    }
    ++counter;

    EndEffect();
    // The 0.6 s held back here is the stop animation below, so the total wait still equals
    // durationInSeconds.
    yield return new WaitForSeconds(durationInSeconds - 0.6f);

    if (slowClockStart) {
      slowClockStart.renderer.enabled = false;
    }
    if (slowClockStop) {
      slowClockStop.renderer.enabled = true;
      slowClockStop.SendMessage("Play");
    }
    if (stashGlow) {
      stashGlow.SendMessage("PlayReverse");
    }
    yield return new WaitForSeconds(0.6f);  // animation time

    --counter;
    if (counter == 0) {  // all slow effects done
      myStash.fillDelay /= multiplier;
    }

    myStash = null;
    Destroy(gameObject);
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
