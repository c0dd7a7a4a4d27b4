/*
 * Moves a pooled projectile in a straight line each frame and returns it to the pool in three
 * cases: its lifetime runs out, it leaves view, or it hits a Monster, Friend or Shield collider.
 * BulletManager calls Reset once per pooled object and Wake to fire it.
 */
using System.Collections;

using System;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [HideInInspector]
    public enum Type
    {
        Dot,
        Water
    }
    public Type type;
    public float speed = 1.0f;
    public float damage = 1.0f;
    public float duration = 2.0f;
    public Vector3 direction
    {
        get { return myDirection; }
        set { myDirection = value; }
    }

    Vector3 myDirection;
    float myDuration;

    void OnBecameInvisible()
    {
        Reset();
    }

    /// <summary>
    /// A Monster hit creates a MonsterHitMessage with this bullet's damage. A Friend hit calls
    /// ApplyDamage on the other object. A Shield hit only returns the bullet, and any other tag
    /// leaves it flying.
    /// </summary>
    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Monster")
        {
            new MonsterHitMessage(damage);
            Reset();
        }
        else if (other.gameObject.tag == "Friend")
        {
            other.SendMessage("ApplyDamage", damage);
            Reset();
        }
        else if (other.gameObject.tag == "Shield")
        {
            Reset();
        }

        yield return null;
    }

	void Start () {
	
	}

    void Update()
    {
        float time = Timer.deltaTime;

        myDuration += time;

        // Wake normalizes the direction, so speed is distance per Timer second. With speed 1 and
        // duration 2, a bullet travels about 2 units before the check below resets it.
        transform.Translate(myDirection * time * speed);

        if (myDuration >= duration)
        {
            Reset();
        }
    }

    public void Reset()
    {
        myDirection = Vector3.zero;
        transform.localPosition = Vector3.zero;
        transform.position = Vector3.zero;
        // Reset needs BulletManager.Instance to exist, so it must not run before the manager's
        // Awake.
        transform.parent = BulletManager.Instance.gameObject.transform;

        ((Renderer)GetComponentInChildren(typeof(Renderer))).enabled = false;
        gameObject.active = false;

        myDuration = 0;
    }

    public void Wake(Vector3 worldPosition, Vector3 direction, Transform parentTransform, float damage)
    {
        this.damage = damage;

        myDirection = direction;
        myDirection.Normalize();
        transform.position = worldPosition;

        gameObject.active = true;
        ((Renderer)GetComponentInChildren(typeof(Renderer))).enabled = true;
    }
}
