/*
 * End-of-stage results page. It listens for clear, game-over and button messages only when
 * CurrentEnv is above zero. The first clear or game-over fixes win or loss, loads a background and
 * sends Show. The Show coroutine reads counts from FriendsSavedCounter, derives score and grade
 * and builds icon sprites. It then adds itself and each element to GUIManager layer 3 in a timed
 * sequence, deactivating tagged actors partway through. Draw paints the background and, once flags
 * are set, the text boxes and grade stamp. Buttons load the transition, the level selection or the
 * ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoringPage : CustomGUIComponent
{
    public Texture2D saveFriendBox;
    public Texture2D textBox;
    
    public Rect gradeStampRect;
    public Rect timeRect;
    public Rect saveFriendRect;
    public Rect textRect;

    public GUIAnimatedSprite winStamp;
    public GUIAnimatedSprite loseStamp;
    public GUIAnimatedSprite savedIconPrefab;
    public GUIAnimatedSprite ripIconPrefab;
    public GUIAnimatedSprite missIconPrefab;

    public TextLabel timeText;
    public TextLabel timeTakenText;
    public TextLabel commentText;
    public TextLabel friendText;

    public ImageButton buttonReplay;
    public ImageButton buttonNext;
    public ImageButton buttonReturn;
    public ImageButton buttonRetry;

    public float delayBeforeShowing;

    public AudioClip sfxGameWin;
    public AudioClip sfxGameLose;
    public AudioClip sfxFriendStamp;
    public AudioClip sfxScore;
    public AudioClip sfxGradeStamp;
    public AudioClip sfxApplause;

    /// <summary>
    /// Set by whichever of OnGameClear or OnGameOver runs first, so later end messages are ignored.
    /// </summary>
    private bool myHasGameEnded;
    private int mySavedCount;
    private int myDeathCount;
    private int myMaxCount;
    private int myScore;
    private int myGrade;
    private Texture2D myGradeStamp;

    private bool myDrawFriendBox;
    private bool myDrawGradeStamp;
    private Texture2D myBackground;
    private bool myDidWin;
    private List<GUIAnimatedSprite> myMissIcons = new List<GUIAnimatedSprite>();
    private List<GUIAnimatedSprite> mySavedIcons = new List<GUIAnimatedSprite>();
    private List<GUIAnimatedSprite> myDeathIcons = new List<GUIAnimatedSprite>();
    
    void OnEnable()
    {
        if (PlayerPrefsManager.CurrentEnv > 0)
        {
            Messenger.Listen(typeof(GameClearMessage), OnGameClear);
            Messenger.Listen(typeof(GameOverMessage), OnGameOver);
            Messenger.Listen(typeof(ButtonClickedMessage), OnButtonClicked);
        }
    }
    void OnDisable()
    {
        if (PlayerPrefsManager.CurrentEnv > 0)
        {
            Messenger.Remove(typeof(GameClearMessage), OnGameClear);
            Messenger.Remove(typeof(GameOverMessage), OnGameOver);
            Messenger.Remove(typeof(ButtonClickedMessage), OnButtonClicked);
        }
    }
    void OnButtonClicked(Message message)
    {
        ButtonClickedMessage m = (ButtonClickedMessage)message;

        // Replay and Retry both go through the LevelTransition scene.
        if (m.source == buttonReplay || m.source == buttonRetry)
        {
            Application.LoadLevel("LevelTransition");
        }
        else if (m.source == buttonNext)
        {
            // When CanReplay is false (final stage with the ending unseen), Next loads Ending1
            // instead of the level selection.
            if (CanReplay())
            {
                Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
            }
            else
            {
                Application.LoadLevel("Ending1");
            }
        }
        else if (m.source == buttonReturn)
        {
            Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
        }
    }

    void OnGameClear(Message message)
    {
        // On the last stage with the ending unseen, a clear returns here without setting
        // myHasGameEnded or showing the page.
        if (PlayerPrefsManager.IsLastStage && !PlayerPrefsManager.HasSeenEnding())
        {
            return;
        }

        if (!myHasGameEnded)
        {
            myHasGameEnded = true;
            myDidWin = true;
            myBackground = (Texture2D)Resources.Load("menu_scoring_bg_win", typeof(Texture2D));

            if (audio.volume > 0)
            {
                audio.PlayOneShot(sfxGameWin);
            }

            // Show is reached through SendMessage rather than called directly; OnGameOver does the
            // same.
            SendMessage("Show");
        }
    }

    void OnGameOver(Message message)
    {
        if (!myHasGameEnded)
        {
            myHasGameEnded = true;
            myDidWin = false;
            myBackground = (Texture2D)Resources.Load("menu_scoring_bg_lose", typeof(Texture2D));

            if (audio.volume > 0)
            {
                audio.PlayOneShot(sfxGameLose);
            }

            SendMessage("Show");
        }
    }

    void Start()
    {
        myDidWin = false;
        myDrawFriendBox = false;

        timeTakenText.text = Localization.GetTranslation("COMMON_TIME_TAKEN") + ":";
        friendText.text = Localization.GetTranslation("COMMON_FRIENDS_SAVED");
        buttonReplay.text = Localization.GetTranslation("MENU_BTN_REPLAY");
        buttonNext.text = Localization.GetTranslation("MENU_BTN_NEXT_MISSION");
        buttonReturn.text = Localization.GetTranslation("MENU_BTN_RETURN");
        buttonRetry.text = Localization.GetTranslation("MENU_BTN_RETRY");
    }

    IEnumerator Show()
    {
        audio.Play();

        yield return new WaitForSeconds(1.1f);

        FriendsSavedCounter counter = (FriendsSavedCounter)FindObjectOfType(typeof(FriendsSavedCounter));
        mySavedCount = counter.savedCount;
        myDeathCount = counter.deathCount;
        myMaxCount = counter.maxCount;
        // Score is the saved percentage truncated to int: 3 saved out of 5 gives 60.
        myScore = (int)(mySavedCount * 100.0f / myMaxCount);

        // A loss grades F when no one was saved and D otherwise. A win maps the score by strict
        // thresholds: 60 is above 50 but not above 75, so it gets B, and exactly 75 also gets B.
        if (!myDidWin)
        {
            if (mySavedCount == 0)
            {
                myGrade = (int)ScoringPageGrade.F;
            }
            else
            {
                myGrade = (int)ScoringPageGrade.D;
            }
        }
        else
        {
            if (myScore > 75)
            {
                myGrade = (int)ScoringPageGrade.A;
            }
            else if (myScore > 50)
            {
                myGrade = (int)ScoringPageGrade.B;
            }
            else if (myScore > 25)
            {
                myGrade = (int)ScoringPageGrade.C;
            }
            else
            {
                myGrade = (int)ScoringPageGrade.D;
            }
        }

        // Must run after myGrade is set, because it picks the comment key and stamp texture from
        // it.
        DecideCommentText();

        // Icons are laid out from the saved prefab's rect. Each step advances by the icon width
        // minus 25, so neighbours overlap.
        float iconPosX = savedIconPrefab.rect.x - 45;
        float iconPosY = savedIconPrefab.rect.y + 4;

        for (int i = 0; i < myMaxCount; ++i)
        {
            GUIAnimatedSprite icon = (GUIAnimatedSprite)Instantiate(missIconPrefab);
            myMissIcons.Add(icon);
            icon.SetPosition(iconPosX, iconPosY);
            iconPosX += icon.rect.width - 25;
            
            // The row wraps only once, after the fourth icon. The first row holds four icons and
            // every later icon goes on the second row.
            if (i == 3)
            {
                iconPosY += icon.rect.height - 44;
                iconPosX = savedIconPrefab.rect.x - 45;
            }
        }

        // Saved icons cover miss icons from the front. savedCount must not exceed maxCount, or the
        // index runs past myMissIcons.
        for (int i = 0; i < mySavedCount; ++i)
        {
            GUIAnimatedSprite icon = (GUIAnimatedSprite)Instantiate(savedIconPrefab);
            mySavedIcons.Add(icon);

            GUIAnimatedSprite missIcon = myMissIcons[i];
            icon.SetPosition(missIcon.rect.x, missIcon.rect.y);
        }

        // Death icons cover miss icons from the back, shifted 25 left and 40 up. deathCount
        // likewise must not exceed maxCount.
        for (int i = 0; i < myDeathCount; ++i)
        {
            GUIAnimatedSprite icon = (GUIAnimatedSprite)Instantiate(ripIconPrefab);
            myDeathIcons.Add(icon);

            GUIAnimatedSprite missIcon = myMissIcons[myMissIcons.Count - i - 1];
            icon.SetPosition(missIcon.rect.x - 25, missIcon.rect.y - 40);
        }

        yield return new WaitForSeconds(delayBeforeShowing);

        // The page joins layer 3 only after the icons are built and the delay has passed. Move to
        // (0,0) is sent before the layer is enabled.
        Add(this);
        SendMessage("Move", new Vector2(0, 0));
        GUIManager.Instance.SetLayerEnabled(3, true);

        yield return new WaitForSeconds(1.1f);

        if (myDidWin)
        {
            Add(winStamp);
        }
        else
        {
            Add(loseStamp);
        }

        // Once the win or lose stamp is added, actors tagged Monster, Friend, Enemy and Portal are
        // deactivated; only the first Monster found is handled.
        GameObject monster = GameObject.FindWithTag("Monster");

        if (monster)
        {
            monster.SetActiveRecursively(false);
        }

        GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
        foreach (GameObject friend in friends)
        {
            if (friend)
            {
                friend.SetActiveRecursively(false);
            }
        }

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            if (enemy)
            {
                enemy.SetActiveRecursively(false);
            }
        }

        GameObject[] portals = GameObject.FindGameObjectsWithTag("Portal");
        foreach (GameObject portal in portals)
        {
            if (portal)
            {
                portal.SetActiveRecursively(false);
            }
        }

        yield return new WaitForSeconds(0.5f);

        myDrawFriendBox = true;
        // Elapsed time comes from a GameTimer on this object's parent.
        timeText.text = GameTimer.FormatTime(transform.parent.GetComponent<GameTimer>().ElapsedTime);
        Add(timeText);
        Add(timeTakenText);
        Add(friendText);

        yield return new WaitForSeconds(0.7f);

        // Miss icons appear first, then saved icons with a stamp sound each, then death icons with
        // their animation played. Each appears 0.1 s after the previous one.
        for (int i = 0; i < myMissIcons.Count; ++i)
        {
            Add(myMissIcons[i]);
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < mySavedIcons.Count; ++i)
        {
            Add(mySavedIcons[i]);
            yield return new WaitForSeconds(0.1f);

            if (audio.volume > 0)
            {
                audio.PlayOneShot(sfxFriendStamp);
            }
        }

        for (int i = 0; i < myDeathIcons.Count; ++i)
        {
            Add(myDeathIcons[i]);
            myDeathIcons[i].Play();
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.4f);

        Add(commentText);

        yield return new WaitForSeconds(0.5f);

        myDrawGradeStamp = true;

        if (audio.volume > 0)
        {
            audio.PlayOneShot(sfxGradeStamp);
        }

        // Applause plays only for grade A and, like every sound here, only when the audio source's
        // volume is above zero.
        if (myGrade == (int)ScoringPageGrade.A && audio.volume > 0)
        {
            audio.PlayOneShot(sfxApplause);
        }

        yield return new WaitForSeconds(0.5f);

        // A win offers Next, plus Replay unless the ending comes next, in which case Next is
        // relabelled Continue. A loss offers Return and Retry.
        if (myDidWin)
        {
            if (CanReplay())
            {
                Add(buttonReplay);
            }
            else
            {
                buttonNext.text = "Continue";
            }

            Add(buttonNext);
        }
        else
        {
            Add(buttonReturn);
            Add(buttonRetry);
        }
    }

    bool CanReplay()
    {
        // Returns false only when all three hold: last environment, last level in it, and the
        // ending not yet seen.
        bool endingNext = true;

        endingNext &= PlayerPrefsManager.CurrentEnv == PlayerPrefsManager.MAX_ENV;
        endingNext &= PlayerPrefsManager.CurrentLevel == PlayerPrefsManager.LEVELS_PER_ENV;
        endingNext &= !PlayerPrefsManager.HasSeenEnding();

        return !endingNext;
    }

    /// <summary>
    /// Every element of this page goes to GUIManager layer 3, the layer Show enables.
    /// </summary>
    void Add(CustomGUIComponent c)
    {
        GUIManager.Instance.Add(c, 3);
    }

    public override void Draw()
    {
        // myBackground is loaded by the end-message handler before Show adds this page to the GUI
        // layer.
        GUI.DrawTexture(rect, myBackground);

        if (myDrawFriendBox)
        {
            GUI.DrawTexture(timeRect, textBox);
            GUI.DrawTexture(saveFriendRect, saveFriendBox);
            GUI.DrawTexture(textRect, textBox);
        }

        // myGradeStamp is loaded early in Show by DecideCommentText; this flag holds it back until
        // the stamp sound plays.
        if (myDrawGradeStamp)
        {
            GUI.DrawTexture(gradeStampRect, myGradeStamp);
        }

    }

    void DecideCommentText()
    {
        // The key is SCORING_, then the grade letter, an underscore and a random 1 to 3 (Range's
        // int upper bound is exclusive), e.g. SCORING_B_2.
        string commentKey = "SCORING_";

        if (!myDidWin)
        {
            // A loss checks the saved count directly, giving the same F or D that Show chose.
            if (mySavedCount <= 0)
            {
                commentKey += "F";
                myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_F", typeof(Texture2D));
            }
            else
            {
                commentKey += "D";
                myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_d", typeof(Texture2D));
            }
        }
        else
        {
            switch (myGrade)
            {
                case (int)ScoringPageGrade.A:
    
                    commentKey += "A";
                    myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_a", typeof(Texture2D));
                    break;
    
                case (int)ScoringPageGrade.B:
                    commentKey += "B";
                    myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_b", typeof(Texture2D));
                    break;
                    
                case (int)ScoringPageGrade.C:
                    commentKey += "C";
                    myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_c", typeof(Texture2D));
                    break;
                    
                case (int)ScoringPageGrade.D:
                    commentKey += "D";
                    myGradeStamp = (Texture2D)Resources.Load("menu_scoring_grade_d", typeof(Texture2D));
                    break;
            }

        }

        commentKey += "_" + Random.Range(1, 4);
        commentText.text = Localization.GetTranslation(commentKey);
    }
}
