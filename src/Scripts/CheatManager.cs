using UnityEngine;

/// <summary>
/// Singleton that holds the current cheat State, which starts as None.
/// </summary>
public class CheatManager : CustomGUIComponent
{
	public enum State
	{
		None,
		MainMenu,
		LevelSelection,
		InGame,
		Tutorial
	}
	
	private static CheatManager instance;
	
	private State myState = State.None;
	
	public TextLabel 	cheatText;
	
	public TextLabel 	fpsText;
	public float		fpsUpdateRate;
	
	/*  singleton test */   
    void Awake () 
	{
        if(instance != null) // Make sure there is only one instance of us
        {
            Destroy(this.gameObject);
			return;
        }
        
        instance = this;
		Init();		 

    }

	public static CheatManager Instance
	{
		get
		{
			if(instance == null) Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			return instance;
		}
	}
	
	public void OnApplicationQuit() {
        instance = null; // We are destroyed so no one can use us anymore so null the singleton to release it
    }
    
    public State state
    {
    	get
    	{
    		return myState;
    	}
    	// Assigning the state stores it with no check and no notification.
    	set
    	{
    		myState = value;
    	}
    }
    
    private void Init () 
    {  	
    }
}
