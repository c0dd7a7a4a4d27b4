/*
 * Keeps a single BulletManager that prebuilds two fixed pools of bullets from two prefabs and
 * hands them out on request. Spawn draws from the first pool and Spawn2 from the second. Each
 * scans for an inactive object, starting from a remembered seek index, and wakes the first one it
 * finds. Bullets come back on their own through Bullet.Reset, which reparents them under this
 * object and deactivates them.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
    static BulletManager instance;

    [HideInInspector]
    public enum Type
    {
        Spawner_1,
        Spawner_2
    }

    public GameObject bulletPrefab1;
    public GameObject bulletPrefab2;

    public int MaxBullet1 = 100;
    public int MaxBullet2 = 100;
    GameObject[] myBulletPool1;
    int myLastSeekIndex1;

    GameObject[] myBulletPool2;
    int myLastSeekIndex2;

    /// <summary>
    /// A second manager destroys its own GameObject, so Instance keeps pointing at the first, and
    /// only that one builds the pools.
    /// </summary>
    void Awake()
    {
        //If I am the first instance, make me the Singleton
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        Init();
    }

    public static BulletManager Instance
    {
        get
        {
            // Logs the early access but still returns null.
            if (instance == null)
            {
                Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
            }
            return instance;
        }
    }

    public void OnApplicationQuit()
    {
        instance = null;
    }

    /// <summary>
    /// Pool sizes are read once here, so MaxBullet1 and MaxBullet2 must not grow later, or Spawn
    /// would index past the arrays. Each new instance is reset at once, so it starts hidden and
    /// inactive.
    /// </summary>
    void Init()
    {
        myBulletPool1 = new GameObject[MaxBullet1];
        for (int i = 0; i < MaxBullet1; ++i)
        {
            myBulletPool1[i] = (GameObject)(Instantiate(bulletPrefab1));

            myBulletPool1[i].transform.parent = gameObject.transform;

            ((Bullet)(myBulletPool1[i].gameObject.GetComponent(typeof(Bullet)))).Reset();
        }

        myBulletPool2 = new GameObject[MaxBullet2];
        for (int i = 0; i < MaxBullet2; ++i)
        {
            myBulletPool2[i] = (GameObject)(Instantiate(bulletPrefab2));

            myBulletPool2[i].transform.parent = gameObject.transform;

            ((Bullet)(myBulletPool2[i].gameObject.GetComponent(typeof(Bullet)))).Reset();
        }
    }

    public void Spawn(Vector3 worldPosition, Vector3 direction, Transform parentTransform, float damage)
    {
        for (int i = 0; i < MaxBullet1; ++i)
        {
            // The index wraps. With MaxBullet1 100 and myLastSeekIndex1 95, i = 5 takes the else
            // branch and checks slot 0. The stored seek index is always an earlier value of i, so
            // it stays below MaxBullet1 and both branches stay in range.
            if (i + myLastSeekIndex1 < MaxBullet1)
            {
                if (!myBulletPool1[i + myLastSeekIndex1].active)
                {
                    ((Bullet)(myBulletPool1[i + myLastSeekIndex1].gameObject.GetComponent(typeof(Bullet)))).Wake(worldPosition,direction,parentTransform, damage);
                    myLastSeekIndex1 = i;
                    return;
                }
            }
            else
            {
                if (!myBulletPool1[i + myLastSeekIndex1 - MaxBullet1].active)
                {
                    ((Bullet)(myBulletPool1[i + myLastSeekIndex1 - MaxBullet1].gameObject.GetComponent(typeof(Bullet)))).Wake(worldPosition, direction, parentTransform, damage);
                    myLastSeekIndex1 = i;
                    return;
                }
            }
        }

        // This is reached only when every object in the first pool is active, and then no bullet
        // is fired.
        Debug.Log("Bullet Spawned From Pool FAILED!");
    }

    public void Spawn2(Vector3 worldPosition, Vector3 direction, Transform parentTransform, float damage)
    {
        // Same wrap-around scan as Spawn, over the second pool with its own seek index.
        for (int i = 0; i < MaxBullet2; ++i)
        {
            if (i + myLastSeekIndex2 < MaxBullet2)
            {
                if (!myBulletPool2[i + myLastSeekIndex2].active)
                {
                    ((Bullet)(myBulletPool2[i + myLastSeekIndex2].gameObject.GetComponent(typeof(Bullet)))).Wake(worldPosition, direction, parentTransform, damage);
                    myLastSeekIndex2 = i;
                    return;
                }
            }
            else
            {
                if (!myBulletPool2[i + myLastSeekIndex2 - MaxBullet2].active)
                {
                    ((Bullet)(myBulletPool2[i + myLastSeekIndex2 - MaxBullet2].gameObject.GetComponent(typeof(Bullet)))).Wake(worldPosition, direction, parentTransform, damage);
                    myLastSeekIndex2 = i;
                    return;
                }
            }
        }

        Debug.Log("Bullet Spawned From Pool FAILED!");
    }
}
