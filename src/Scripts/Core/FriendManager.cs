/*
 * Keeps a pool of friends made at startup and tracks which are handed out and which follow the
 * player. Start makes one friend for each friend-dropping building that has a spawn point, parents
 * it to this manager and resets it. GetFriendOfType records a pooled inactive friend as active and
 * following. Joined, lost, died and saved messages add friends to or remove them from those lists,
 * and ReArrangeFollowList then sets each follower's index to its list position. The portal methods
 * switch following friends to portal travel and count them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendManager : MonoBehaviour
{
    ///////////////////////////////////////////////////////////////////////////
    private static FriendManager                    instance;   // Singleton
    
    /// <summary>
    /// Every friend made in Start; friends stay here after being handed out, and GetFriendOfType
    /// searches it for inactive ones.
    /// </summary>
    private List<Friend>                            myFriendPool            = new List<Friend>();
    /// <summary>
    /// Friends handed out by GetFriendOfType until they die or are saved;
    /// GetNumFriendsMovingToPortal counts over this list.
    /// </summary>
    private List<Friend>                            myActiveFriendList      = new List<Friend>();
    /// <summary>
    /// Ordered followers; after each ReArrangeFollowList, a friend's index equals its position
    /// here.
    /// </summary>
    private List<Friend>                            myFollowFriendList      = new List<Friend>();
    public Friend[]                                 prefabs;
    /// <summary>
    /// Parallel to prefabs; marks each prefab a typed spawn point matched, so the rest are nulled
    /// at the end of Start.
    /// </summary>
    private bool[]                                  myUsedFriends;
    ///////////////////////////////////////////////////////////////////////////

    
    void Awake()
    {
        if (instance != null)
            Destroy(gameObject);
        else
        {
            instance = this;
            Init();
        }
    }

    ///////////////////////////////////////////////////////////////////////////

    public static FriendManager Instance
    {
        get
        {
            if (instance == null)
                Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
                
            return instance;
        }
    }

    ///////////////////////////////////////////////////////////////////////////

    public void OnApplicationQuit()
    {
        instance = null;
    }

    ///////////////////////////////////////////////////////////////////////////

    public int numberOfFriendsInstantiated
    {
        // Counts every pooled friend, whether handed out or not.
        get{ return myFriendPool.Count; }
    }

    ///////////////////////////////////////////////////////////////////////////

    private void Init()
    {}

    void Start()
    {
        GameObject buildings = GameObject.Find("Entities/Buildings");
        myUsedFriends                      = new bool[prefabs.Length];
        for( int i = 0; i < prefabs.Length; ++i )
        {
            myUsedFriends[i] = false;
        }

        if (buildings != null)
        {
            Component[] items = buildings.GetComponentsInChildren(typeof(Building));
            foreach (Building building in items)
            {
                Friend prefab = null;
                if (building.droppable == Building.Droppable.Friend)
                {
                    // Only the first FriendSpawnPoint under each friend-dropping building is used,
                    // giving at most one friend per building.
                    FriendSpawnPoint friendspoint = building.GetComponentInChildren(typeof(FriendSpawnPoint)) as FriendSpawnPoint;
                    if (friendspoint != null)
                    {
                        if (friendspoint.friendType == Friend.Type.Anything) {
                            // Random pick for Anything: 3 prefabs give index 0 to 2. This pick is
                            // not marked as used.
                            int ind = Random.Range(0, prefabs.Length);

                            prefab = prefabs[ind];
                                
                        }
                        else {

                            // A typed point takes the first prefab whose type matches; with no
                            // match, no friend is made for this building.
                            for( int i = 0; i < prefabs.Length; ++i )
                            {
                                if (friendspoint.friendType == prefabs[i].type)
                                {
                                    prefab = prefabs[i];
                                    myUsedFriends[i] = true;
                                    break;
                                }
                            }
                        }

                        if (prefab != null)
                        {
                            // Made at the manager's position with no rotation and kept as the
                            // manager's child.
                            Friend friend   = Instantiate(prefab, transform.position, Quaternion.identity) as Friend;
                            friend.transform.parent = transform;
                            myFriendPool.Add(friend);

                            // Random picks are retyped to Anything, so GetFriendOfType(Anything)
                            // finds them, not a request for their prefab's type.
                            if (friendspoint.friendType == Friend.Type.Anything) {
			    						friend.type = Friend.Type.Anything;
                            }
                        }
                    }
                }
            }
        }

        // Each pooled friend is reset once, after all are created.
        foreach (Friend friend in myFriendPool)
        {
            friend.Reset();
        }

        for( int i = 0; i < prefabs.Length; ++i )
        {
            if (!myUsedFriends[i])
            {
                prefabs[i] = null;
            }
        }
    }

    private void OnEnable()
    {
        Messenger.Listen(typeof(FriendSavedMessage),    new Messenger.ReceiveMessageDelegate(OnFriendSaved));
        Messenger.Listen(typeof(FriendLostMessage),     new Messenger.ReceiveMessageDelegate(OnFriendLost));
        Messenger.Listen(typeof(FriendJoinedMessage),   new Messenger.ReceiveMessageDelegate(OnFriendJoined));
        Messenger.Listen(typeof(FriendDiedMessage),     new Messenger.ReceiveMessageDelegate(OnFriendDied));
    }

    ///////////////////////////////////////////////////////////////////////

    private void OnDisable()
    {
        Messenger.Remove(typeof(FriendSavedMessage),    new Messenger.ReceiveMessageDelegate(OnFriendSaved));
        Messenger.Remove(typeof(FriendLostMessage),     new Messenger.ReceiveMessageDelegate(OnFriendLost));
        Messenger.Remove(typeof(FriendJoinedMessage),   new Messenger.ReceiveMessageDelegate(OnFriendJoined));
        Messenger.Remove(typeof(FriendDiedMessage),     new Messenger.ReceiveMessageDelegate(OnFriendDied));
    }

    ///////////////////////////////////////////////////////////////////////

    private void OnFriendDied(Message message)
    {
        FriendDiedMessage died = (FriendDiedMessage)message;

        // A dead friend leaves both the follow list and the active list, and the remaining
        // followers are renumbered.
        RemoveFromFollowList(died.friend);
        myActiveFriendList.Remove(died.friend);

        ReArrangeFollowList();
    }

    ///////////////////////////////////////////////////////////////////////

    private void OnFriendLost(Message message)
    {
        FriendLostMessage lost = (FriendLostMessage)message;

        // A lost friend stops following but stays in the active list, so
        // GetNumFriendsMovingToPortal still counts it if its state is GetIntoPortal.
        RemoveFromFollowList(lost.friend);

        ReArrangeFollowList();
    }

    ///////////////////////////////////////////////////////////////////////

    private void OnFriendJoined(Message message)
    {
        FriendJoinedMessage joined = (FriendJoinedMessage)message;

        // AddToFollowList ignores a friend that is already following, so a repeated join adds no
        // duplicate.
        AddToFollowList(joined.friend);

        ReArrangeFollowList();
    }

    ///////////////////////////////////////////////////////////////////////

    public void OnFriendSaved(Message message)
    {
        FriendSavedMessage saved = (FriendSavedMessage)message;

        // Set us back to the manager to avoid being
        // auto destroyed
        saved.friend.transform.parent = transform;
        
        // A saved friend leaves both lists, as a dead one does, and the followers are then
        // renumbered.
        RemoveFromFollowList(saved.friend);
        myActiveFriendList.Remove(saved.friend);

        ReArrangeFollowList();
    }

    ///////////////////////////////////////////////////////////////////////

    private void ReArrangeFollowList()
    {
        // Renumbers 0 to Count-1 so indices stay contiguous: removing the follower at index 1 of
        // three moves the last one from 2 to 1.
        for (int i = 0; i < myFollowFriendList.Count; i++)
        {
            myFollowFriendList[i].index = i;
        }
    }

    ///////////////////////////////////////////////////////////////////////

    public void AddToFollowList(Friend friend)
    {
        if (!myFollowFriendList.Contains(friend))
        {
            myFollowFriendList.Add(friend);
        }
    }

    ///////////////////////////////////////////////////////////////////////

    public void RemoveFromFollowList(Friend friend)
    {
        // Removing a friend that is not in the list leaves the list unchanged.
        myFollowFriendList.Remove(friend);
    }

    ///////////////////////////////////////////////////////////////////////

    public void FollowFriendToPortal(GameObject portal)
    {
        // Only followers in the Follow state switch to GetIntoPortal; followers in other states
        // are left as they are.
        for (int i = myFollowFriendList.Count, j = 0; j < i; j++)
        {
            if (myFollowFriendList[j].state == Friend.State.Follow)
            {
                myFollowFriendList[j].state = Friend.State.GetIntoPortal;
            }
        }
    }

    ///////////////////////////////////////////////////////////////////////

    public int GetNumberOfFollowers()
    {
        return myFollowFriendList.Count; 
    }

    ///////////////////////////////////////////////////////////////////////

    public Friend GetFriendOfType(Friend.Type type)
    {
        // Returns the first pooled friend of the type whose GameObject is inactive, or null. The
        // found friend is also recorded as active and following, but this method does not activate
        // its GameObject.
        Friend friend = null;
        for (int i = 0; i < myFriendPool.Count; i++)
        {
            if (myFriendPool[i].type == type &&
                !myFriendPool[i].gameObject.active)
            {
                friend = myFriendPool[i];
                break;
            }
        }

        if (friend != null)
        {
            myActiveFriendList.Add(friend);
            AddToFollowList(friend);
        }

        return friend;
    }

    public void PlayAudioOneShot(AudioClip clip) {
            PlayAudioOneShot(clip, 1f);
    }

    /// <summary>
    /// Nothing plays when the AudioSource volume is zero or below.
    /// </summary>
    public void PlayAudioOneShot(AudioClip clip, float volume) {
            if (audio.volume > 0f) {
                    audio.PlayOneShot(clip, volume);
            }
    }

    public int GetNumFriendsMovingToPortal()
    {
        int count = 0;
        // Counts active friends in the GetIntoPortal state, whether or not they are still in the
        // follow list.
        foreach (Friend friend in myActiveFriendList)
        {
            if (friend.state == Friend.State.GetIntoPortal)
            {
                count++;
            }
        }

        return count;
    }
}
