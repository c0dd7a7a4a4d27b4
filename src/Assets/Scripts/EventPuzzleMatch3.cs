/*
 * Runs the dialogue for the match-three puzzle tutorial. It waits for the spaceship tutorial to
 * stop, then has speech bubbles attached to friend1 and friend2 speak in turn. Next it waits for a
 * BlockCrashedMessage, gives negative feedback and waits for the puzzle board's check to complete.
 * After that it rerolls the square faces and gives positive feedback before ending. The Messenger
 * handler and the coroutine share the myBlockCrashed latch, and myIsTalking holds the final wait
 * while a feedback coroutine is speaking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPuzzleMatch3 : EventBase
{
    public GameObject friend1;
    public GameObject friend2;
    public GameObject monster;
    public string[] textKey;

    private bool myBlockCrashed;
    private bool myIsTalking;
    private SpeechBubble myBubble1;
    private SpeechBubble myBubble2;
    private SpeechBubble myBubble3;

    /// <summary>
    /// The subscription is tied to enable and disable, so the handler is registered only while this
    /// component is enabled.
    /// </summary>
    void OnEnable()
    {
        Messenger.Listen(typeof(BlockCrashedMessage), OnBlockCrashed);
    }

    void OnDisable()
    {
        Messenger.Remove(typeof(BlockCrashedMessage), OnBlockCrashed);
    }

    /// <summary>
    /// Only sets a latch that StartEvent polls; nothing in this class clears it again.
    /// </summary>
    private void OnBlockCrashed(Message message)
    {
        myBlockCrashed = true;
    }

    public override IEnumerator StartEvent()
    {
        yield return 0;
        // EventEndPuzzle clears this flag, and its setter also deactivates the spaceship tutorial
        // objects.
        while (ScriptedEventManager.Instance.IsPlayingTutorialSpaceship)
            yield return 0;

        // Bubbles from an earlier run are removed before fresh ones are created; on the first run
        // these fields have not been assigned yet.
        HintBoxManager.Instance.RemoveBubble(myBubble1);
        HintBoxManager.Instance.RemoveBubble(myBubble2);
        {
            string translated = Localization.GetTranslation(textKey[1]);
            // StartEvent reads textKey entries 1 through 4, so the array needs at least five
            // entries.
            myBubble1 = HintBoxManager.Instance.AddBubble(translated, friend1, 400, 0);
            myBubble1.Refresh();
        }
        {
            string translated = Localization.GetTranslation(textKey[2]);
            myBubble2 = HintBoxManager.Instance.AddBubble(translated, friend2, 400, 0);
            myBubble2.Refresh();
        }

        // The second bubble shows 1.5 seconds after the first, and both receive 3 as the Show
        // argument.
        myBubble1.SendMessage("Show", 3f);
        yield return new WaitForSeconds(1.5f);
        myBubble2.SendMessage("Show", 3f);

        // The bubbles created above are reused: their text is swapped and refreshed rather than
        // new bubbles being created.
        myIsTalking = true;
        {
            string translated = Localization.GetTranslation(textKey[3]);
            myBubble1.text = translated;
            myBubble1.Refresh();
        }{
            string translated = Localization.GetTranslation(textKey[4]);
            myBubble2.text = translated;
            myBubble2.Refresh();
        }
        myBubble1.SendMessage("Show", 3f);
        yield return new WaitForSeconds(1.5f);
        myBubble2.SendMessage("Show", 3f);
        myIsTalking = false;
        
        while (!myBlockCrashed)
            yield return 0;
        // Yielding the started coroutine suspends StartEvent until SayNegativeFeedback finishes.
        yield return StartCoroutine("SayNegativeFeedback");
        while (!PuzzleBoard.Instance.IsCheckComplete)
            yield return 0;
        // Once the board reports the check complete, every RandomSquareFace in the scene gets
        // DoSmartRand.
        RandomSquareFace[] list = FindObjectsOfType(typeof(RandomSquareFace)) as RandomSquareFace[];
        for (int i = 0; i < list.Length; ++i)
            list[i].DoSmartRand();
        yield return StartCoroutine("SayPositiveFeedback");

        // Waits until no feedback dialogue is flagged as talking before the final delay and
        // EndEvent.
        while (myIsTalking)
            yield return 0;
        yield return new WaitForSeconds(1.5f);
        EndEvent();
    }

    private IEnumerator SayNegativeFeedback()
    {
        yield return 0;
        myIsTalking = true;
        {
            string translated = Localization.GetTranslation(textKey[3]);
            myBubble1.text = translated;
            myBubble1.Refresh();
        }
        {
            string translated = Localization.GetTranslation(textKey[4]);
            myBubble2.text = translated;
            myBubble2.Refresh();
        }

        myBubble1.SendMessage("Show", 3f);
        yield return new WaitForSeconds(1.5f);
        myBubble2.SendMessage("Show", 3f);
        myIsTalking = false;
    }


    /// <summary>
    /// Replaces both bubbles with new ones that carry the opening lines, keys 1 and 2, on the two
    /// friends.
    /// </summary>
    private IEnumerator SayPositiveFeedback()
    {
        yield return 0;
        myIsTalking = true;
        HintBoxManager.Instance.RemoveBubble(myBubble1);
        HintBoxManager.Instance.RemoveBubble(myBubble2);
        {
            string translated = Localization.GetTranslation(textKey[1]);
            myBubble1 = HintBoxManager.Instance.AddBubble(translated, friend1, 400, 0);
            myBubble1.Refresh();
        }
        {
            string translated = Localization.GetTranslation(textKey[2]);
            myBubble2 = HintBoxManager.Instance.AddBubble(translated, friend2, 400, 0);
            myBubble2.Refresh();
        }
        myBubble1.SendMessage("Show", 3f);
        yield return new WaitForSeconds(1.5f);
        myBubble2.SendMessage("Show", 3f);
        myIsTalking = false;
        yield return 0;
    }

    /// <summary>
    /// Key 6's translation is used as a format string, and its {0} placeholder receives the
    /// player's name.
    /// </summary>
    private void SayThanks()
    {
        string translated = Localization.GetTranslation(textKey[6]);
        string replaced = string.Format(translated, PlayerPrefsManager.Name);
        myBubble3.text = replaced;
        myBubble3.Refresh();
        myBubble3.SendMessage("Show", 3f);
    }
}
