/*
 * Damages opposing units whose colliders enter this weapon's trigger: Enemy or EnemyTNT when
 * againstEnemy is set, otherwise Friendly or FriendlyTNT. Each hit subtracts power from the
 * target's HealthStats, plays a pitch-varied sound and blocks that target from being hit again for
 * chargeTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public int power;
    public bool againstEnemy;
    public bool canDamage;

    public float chargeTime;

    /// <summary>
    /// Most recent target; a repeated trigger entry by the same object is ignored until Charged
    /// clears it.
    /// </summary>
    public GameObject hittedObject;

    public AudioClip hitSound;
    AudioSource aSource;

    private void Start()
    {
        aSource = GetComponent<AudioSource>();  
    }

    void OnTriggerEnter(Collider other)
    {
        if (canDamage && other.gameObject != hittedObject)
        {
            // Pitch is varied even when the collider has no matching tag.
            aSource.pitch = Random.Range(0.9f, 1.1f);
            if (againstEnemy)
            {
                if (other.gameObject.tag == "Enemy")
                {
                    other.gameObject.GetComponent<HealthStats>().curHealth -= power;
                    hittedObject = other.gameObject;

                    aSource.PlayOneShot(hitSound);

                    StartCoroutine(Charged());
                }

                if (other.gameObject.tag == "EnemyTNT")
                {
                    other.gameObject.GetComponent<HealthStats>().curHealth -= power;
                    hittedObject = other.gameObject;

                    aSource.PlayOneShot(hitSound);

                    StartCoroutine(Charged());
                }
            }

            else
            {
                if (other.gameObject.tag == "Friendly")
                {
                    other.gameObject.GetComponent<HealthStats>().curHealth -= power;
                    hittedObject = other.gameObject;

                    aSource.PlayOneShot(hitSound);

                    StartCoroutine(Charged());
                }

                if (other.gameObject.tag == "FriendlyTNT")
                {
                    other.gameObject.GetComponent<HealthStats>().curHealth -= power;
                    hittedObject = other.gameObject;

                    aSource.PlayOneShot(hitSound);

                    StartCoroutine(Charged());
                }
            }
        }
    }

    public IEnumerator Charged()
    {
        // Captures this hit's target so a later hit on another object is not cleared early.
        // Example with chargeTime 1: A hit at 0 s, B at 0.5 s; at 1 s this coroutine finds B and
        // leaves it, and B's coroutine clears it at 1.5 s.
        GameObject charged = hittedObject;
        yield return new WaitForSeconds(chargeTime);

        if (hittedObject == charged) hittedObject = null;
    }
}
