/*
 * Builds a pool of enemies once at startup and hands them out by type. Start collects spawn points
 * from the Enemies group, from enemy-dropping buildings and from enemies under the Managers/Enemy
 * Manager object. It adds their counts to enemyCount, makes that many copies of a chosen prefab
 * into per-type lists, resets each copy, and then nulls prefabs that no typed spawn point matched.
 * GetEnemyOfType returns the first inactive pooled enemy of a type, and killing a Space_Scientist
 * creates a game clear message.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{
    ///////////////////////////////////////////////////////////////////////////
    private static EnemyManager         instance;   // Singleton
    /// <summary>
    /// Sum of maxGroupCount over every spawn point used, counted even when no prefab is found for
    /// that point.
    /// </summary>
    private int                         myEnemyCount;
    /// <summary>
    /// Pooled enemies by type; copies made for an Anything spawn point are filed under Anything,
    /// not under their prefab's own type.
    /// </summary>
    private Dictionary<Enemy.Type, List<Enemy> > sets = new Dictionary<Enemy.Type, List<Enemy> >();
    public Enemy[]                      prefabs;
    /// <summary>
    /// Parallel to prefabs; marks each prefab a typed spawn point chose, so Start can null the rest
    /// at the end.
    /// </summary>
    private bool[]                      myUsedEnemies;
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
    
    public static EnemyManager Instance
    {
        get
        {
            if (instance == null)
                Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
                
            return instance;
        }
    }

    public void OnApplicationQuit()
    {
        instance = null;
    }

    public int enemyCount
    {
        get{ return myEnemyCount; }
    }

    private void Init()
    {}

    void Start()
    {
        List<EnemySpawnPoint> groupList = new List<EnemySpawnPoint>();

        // First we get our spawners in our scene
        GameObject entities                = GameObject.Find("Entities/Enemies");
        myUsedEnemies                      = new bool[prefabs.Length];
        for( int i = 0; i < prefabs.Length; ++i )
        {
            myUsedEnemies[i] = false;
        }

        if (entities)
        {
           Component[] items = entities.GetComponentsInChildren(typeof(EnemySpawnPoint));
           foreach (EnemySpawnPoint group in items)
           {
                // Some groups are put in as placeholders from our level editor ( with a height of -1 )
                // These should not be spawners
                if (group.maxGroupCount > 0)
                {
                    groupList.Add(group);
                    myEnemyCount += group.maxGroupCount;
                }
          }
       }

        GameObject buildings = GameObject.Find("Entities/Buildings");

        if (buildings)
        {
           Component[] items = buildings.GetComponentsInChildren(typeof(Building));
           foreach (Building building in items)
           {
                if (building.droppable == Building.Droppable.Enemy)
                {
                    // Only the first EnemySpawnPoint under each enemy-dropping building is used.
                    EnemySpawnPoint enemygroup = building.GetComponentInChildren(typeof(EnemySpawnPoint)) as EnemySpawnPoint;
                    if (enemygroup != null && enemygroup.maxGroupCount > 0)
                    {
                        groupList.Add(enemygroup);
                        myEnemyCount += enemygroup.maxGroupCount;
                    }
                }
          }
       }

        // Now generate all of the enemies for this spawner

        foreach (EnemySpawnPoint group in groupList)
        {
            GenerateEnemiesForSpawnPoint(group);
        }

        ///////////////////////////////////////////////////////////////////////

       GameObject thisspawn = GameObject.Find("Managers/Enemy Manager");
       // Counts the spawn points already generated, so the loop below builds only the ones added
       // here; with 3 earlier and 2 new, indices 3 and 4 are generated.
       int nspawns = groupList.Count;

        if (thisspawn)
        {
           // Enemies made above are parented to this manager, so when this lookup finds this same
           // object they are scanned too.
           Component[] items = thisspawn.GetComponentsInChildren(typeof(Enemy));
           foreach (Enemy enemy in items)
           {
                EnemySpawnPoint enemygroup = enemy.GetComponentInChildren(typeof(EnemySpawnPoint)) as EnemySpawnPoint;
                if (enemygroup != null && enemygroup.maxGroupCount > 0)
                {
                    groupList.Add(enemygroup);
                    myEnemyCount += enemygroup.maxGroupCount;
                }
          }
       }
        for( ; nspawns < groupList.Count; ++nspawns ){
            GenerateEnemiesForSpawnPoint(groupList[nspawns]);
        }


       foreach( Enemy.Type t in sets.Keys )
       {
            foreach( Enemy e in sets[t] )
            {
                // Every pooled enemy is reset once, after all pools are built.
                e.Reset();
            }
        }

        // A prefab that no typed spawn point matched is nulled, including one that was only chosen
        // at random for an Anything point.
        for( int i = 0; i < prefabs.Length; ++i )
        {
            if (!myUsedEnemies[i])
            {
                prefabs[i] = null;
            }
        }
    }

    private void GenerateEnemiesForSpawnPoint(EnemySpawnPoint esp)
    {
        Enemy prefab = null;
        // Anything picks a prefab at random: with 4 prefabs, Random.Range(0, 4) yields index 0 to
        // 3. This pick does not mark the prefab as used.
        if (esp.enemyType == Enemy.Type.Anything) {
            int ind = Random.Range(0, prefabs.Length);

            prefab = prefabs[ind];
                
        }
        else {

            // Otherwise the first non-null prefab with a matching type is taken; with no match,
            // nothing is spawned for this point.
            for( int i = 0; i < prefabs.Length; ++i )
            {
                if (prefabs[i] && esp.enemyType == prefabs[i].type)
                {
                    prefab = prefabs[i];
                    myUsedEnemies[i] = true;
                    break;
                }
            }
        }
        
        if (prefab != null)
        {
            Enemy enemy = null;
            for (int i = 0; i < esp.maxGroupCount; i++)
            {
                // Each copy is made at the manager's position with the prefab's own rotation, and
                // is kept as the manager's child.
                enemy = Instantiate(prefab, transform.position, prefab.transform.rotation) as Enemy;
                enemy.transform.parent = transform;
                if (esp.enemyType == Enemy.Type.Anything) {
                        enemy.type = Enemy.Type.Anything;
                }
                // The list for a type is created the first time that type is stored.
                if (!sets.ContainsKey(enemy.type))
                {
                    sets[enemy.type] = new List<Enemy>();
                }
                sets[enemy.type].Add(enemy);
            }


        }
        
    }


    void OnEnable()
    {
        Messenger.Listen(typeof(EnemyKilledMessage), new Messenger.ReceiveMessageDelegate(OnEnemyKilled));
        Messenger.Listen(typeof(GameClearMessage), new Messenger.ReceiveMessageDelegate(OnGameClear));
    }

    void OnDisable()
    {
        Messenger.Remove(typeof(EnemyKilledMessage), new Messenger.ReceiveMessageDelegate(OnEnemyKilled));
        Messenger.Remove(typeof(GameClearMessage), new Messenger.ReceiveMessageDelegate(OnGameClear));
    }

    private void OnGameClear(Message message)
    {
        // On game clear, every object tagged EnemySpawner is destroyed.
        GameObject[] items = GameObject.FindGameObjectsWithTag("EnemySpawner");
        foreach (GameObject item in items)
        {
            Destroy(item);
        }
    }

    private void OnEnemyKilled(Message message)
    {
        EnemyKilledMessage killMessage = (EnemyKilledMessage)message;
        
        if( killMessage.source.type == Enemy.Type.Space_Scientist ) {
            // You just killed one of the scientists, so claim victory
            new GameClearMessage(true);
        }
    }
    
    /// <summary>
    /// Returns the first inactive enemy in that type's list, or null when the type has no list or
    /// all its enemies are active; it does not activate the enemy.
    /// </summary>
    public Enemy GetEnemyOfType(Enemy.Type type){
        Enemy result = null;
        foreach( Enemy.Type t in sets.Keys )
        {
            if( t == type ){
                foreach( Enemy e in sets[t] )
                {
                    if( !e.gameObject.active )
                    {
                        result = e;
                        break;
                    }
                }
                break;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Calls Kill on each pooled enemy whose GameObject is active, across all types.
    /// </summary>
    public void KillAllEnemies(){
        foreach( Enemy.Type t in sets.Keys )
        {
            foreach( Enemy e in sets[t] )
            {
                if( e.gameObject.active )
                {
                    e.Kill();
                }
            }
        }
    }
    
    public void PlayAudioOneShot(AudioClip clip) {
            PlayAudioOneShot(clip, 1f);
            print ("It gets cut off");
    }

    /// <summary>
    /// Nothing plays when the AudioSource volume is zero or below; volume scales the clip on top of
    /// that source volume.
    /// </summary>
    public void PlayAudioOneShot(AudioClip clip, float volume) {
            if (audio.volume > 0f) {
                    audio.PlayOneShot(clip, volume);
            }
    }
}
