/*
 * Counts elapsed play time from a GameStartMessage until a GameClearMessage, then submits it in
 * milliseconds to a leaderboard keyed by environment and level. Update adds Timer.deltaTime only
 * while timing is on. OnGUI draws a background texture and then the formatted time. Listeners are
 * added in OnEnable and removed in OnDisable.
 */
using UnityEngine;




public class GameTimer : MonoBehaviour
{
	public float m_time;
	public bool m_bIsTiming;
	public Rect m_rect;
	public Texture2D m_timerDisplay;
	public GUIStyle m_style;
	
	
	IStatisticsInterface m_statsInterface = StatisticsManager.Instance;
	
	
	void OnEnable()
	{
		Messenger.Listen(typeof(GameStartMessage), OnGameStart);
		Messenger.Listen(typeof(GameClearMessage), OnGameClear);
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(GameStartMessage), OnGameStart);
		Messenger.Remove(typeof(GameClearMessage), OnGameClear);
	}
	
	
	void Update()
	{
		if (m_bIsTiming == true)
		{	m_time += Timer.deltaTime; }
	}
    
    void OnGUI()
    {
		// Splitting on ':' gives segments such as "01", "05", "42". The loop draws the last
		// segment first, then shifts left 37 px after it and 45 px after each earlier segment. It
		// appends ':' to every segment except the last.
		string[] tokens = FormatTime(m_time).Split( ":"[0]);
        Rect origRect = new Rect(m_rect);
		GUI.DrawTexture(origRect, m_timerDisplay);
        for (int i = tokens.Length-1; i >= 0; --i)
        {
			string text = tokens[i];
            if(i != tokens.Length-1) text+= ":";
			GUI.Label(origRect, text, m_style);
			if(i == tokens.Length-1) {
             	origRect.x -= 37;
			}
         	else {
             	origRect.x -= 45;
			}
        }
    }
    
    void  OnGameStart (Message message) {
    	StartTiming();
    }
    
    void  OnGameClear(Message message) {
    	StopTiming();
		
		string leaderboardKey = "Best_Time_" + PlayerPrefsManager.CurrentEnv + "_" + PlayerPrefsManager.CurrentLevel;
        // For example, 65.4321 seconds becomes 65432.
        uint score = (uint) Mathf.RoundToInt(m_time*1000);

        m_statsInterface.SubmitScore(leaderboardKey, score);
    }
    public void StartTiming()
    {
        m_bIsTiming = true;
    }
    
    public void StopTiming()
    {
        m_bIsTiming = false;
    }
    
    public float ElapsedTime { get {
		return m_time;
		}
	}
    
    public static string FormatTime(float time)
    {
		 int intTime = Mathf.FloorToInt(time);
		 // Hundredths are truncated, not rounded. For example, 3725.678 seconds gives 1 hour, 2
		 // minutes, 5 seconds and 67 hundredths, which is formatted as 1:02:05:67.
		 int fraction = (int)((time - intTime) * 100);
		 int hours = intTime / 3600;
		 intTime -= hours * 3600;
		 int minutes = intTime / 60;
		 int seconds = intTime - minutes * 60;
 
			string r = string.Format("{0:00}",minutes) + ":" + string.Format("{0:00}",seconds) + ":" + string.Format("{0:00}",fraction)
				;
		  	
		  	if(hours > 0) {
				r = string.Format("{0:0}",hours) + ":" + r;
		  	}
		  
		  	return r;
    }
    
    
    
}
