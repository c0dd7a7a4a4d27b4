/*
 * Tutorial version of the main game start-up. It clears the last-used booster and token and
 * disables character control. After the timer pause it turns on only the UFO, locks board and
 * stash input, and starts the stash's randomized pattern. It then fades the camera in and starts
 * the music.
 */
using UnityEngine;
using System.Collections;

public class MainGameTutorial : MainGame
{
    protected override void Init()
    {
        base.Init();
        PlayerPrefsManager.boosterLastUsed = -1;
        PlayerPrefsManager.tokenLastUsed = -1;
    }

    protected override IEnumerator Start()
    {
        ControlManager.Instance.controlCharacterEnabled = false;
        // Polls the pause once per second, so setup can start up to a second after the pause ends.
        while (Timer.pause)
        {
            yield return new WaitForSeconds(1);
        }
        finishedInit = false;
        finishedObjectiveDisplay = true;

        // Every scene except DemoInsaneLevel gets an extra 1.5-second delay before setup.
        if (Application.loadedLevelName != "DemoInsaneLevel")
        {
            yield return new WaitForSeconds(1.5f);
        }
        PuzzleUFO.Instance.enabled = true;
        PuzzleBoard.Instance.enabled = false;
        PuzzleBoard.Instance.playerControlEnabled = false;
        PuzzleStash.Instance.enabled = false;
        PuzzleStash.Instance.playerControlEnabled = false;
        PuzzleStash.Instance.randomizedPatternEnabled = true;
        Camera.main.SendMessage("FadeIn");
        yield return new WaitForSeconds(1.5f);
        // finishedInit turns true 1.5 seconds after the fade starts, and the music begins 1.5
        // seconds after that.
        finishedInit = true;
        yield return new WaitForSeconds(1.5f);
        BGM.Instance.Play();
    }
}
