/*
 * Behaves like Bullet on every tag, but a Monster hit also creates a ScientistHitMessage after the
 * MonsterHitMessage.
 */
using System.Collections;

using UnityEngine;


public class ScientistBullet : Bullet
{
    public override IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Monster")
        {
            new MonsterHitMessage(damage);
            new ScientistHitMessage();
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
}
