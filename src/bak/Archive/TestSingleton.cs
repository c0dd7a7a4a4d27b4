/*
 * Persistent singleton GUI component that loads Test2 on a left mouse click while Test1 is loaded,
 * and loads Test1 in any other scene.
 */
using UnityEngine;

public class TestSingleton : CustomGUIComponent
{
    public int iid;
    
    private static TestSingleton instance;

    void Awake()
    {
        // The instance ID is recorded before the duplicate check, so discarded copies record
        // theirs too.
        iid = this.GetInstanceID();
        if (instance != null)
        {
            // A duplicate's object is destroyed after a one-second delay rather than at once.
            Destroy(gameObject, 1);
            return;
        }
        instance = this;
        Init();
    }

    public static TestSingleton Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.Log(
                    "Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
            }

            return instance;
        }
    }

    public void OnApplicationQuit()
    {
        instance = null;
    }

    private void Init()
    {
        // Keeps the instance alive across the scene loads that Update triggers, so any copy in the
        // newly loaded scene is the one removed.
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
    }

    // Update is called once per frame

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Application.loadedLevelName == "Test1")
            {
                Application.LoadLevel("Test2");
            }
            else
            {
                Application.LoadLevel("Test1");
            }
        }
    }
}
