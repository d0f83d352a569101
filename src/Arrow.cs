/*
 * Flies a projectile toward its target and applies a single hit to the first opposing unit it
 * touches. Start aims the arrow above the target and raises its speed by the distance. FixedUpdate
 * pushes it forward for the first 0.2 seconds while turning it about its x axis. OnTriggerEnter
 * deals damage, optional bleeding and retaliation, then sticks the arrow to the victim's hips. The
 * owner field is not set here and names the shooter that a hit enemy may turn on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour
{
    internal GameObject owner;
    public Collider physicsCollider;
    public Transform target;
    public int power;
    public float speed;
    public float decelerationSpeed;
    public float decelerationRotate;
    public AudioClip hitSound;
    public AudioClip releaseSound;
    public float destroyTime;
    public bool applyBleed;
    public bool againstEnemy;
    private Rigidbody rb;
    private AudioSource aSource;
    private bool Hitted;
    private bool move = true;
    void Start()
    {
        aSource = GetComponent<AudioSource>();
        if(releaseSound != null)
        {
            aSource.PlayOneShot(releaseSound);
        }
        // Both sides' TNT carriers are aimed at through their targetPivot rather than their root
        // transform.
        if (target.tag == "FriendlyTNT")
        {
            target = target.GetComponent<TNTMove>().targetPivot;
        }
        if (target.tag == "EnemyTNT")
        {
            target = target.GetComponent<TNTMove>().targetPivot;
        }
        
        // The aim point is raised by a third of the distance to make an arc. At 9 units the arrow
        // points 3 units above the target, and speed grows by 27.
        float dist = Vector3.Distance(transform.position, target.position);
        rb = GetComponent<Rigidbody>();
        // Forward force is applied only until StopMoving clears move after 0.2 s. After that the
        // body coasts on the momentum it has gained.
        StartCoroutine(StopMoving());
        // This upper lifetime removes the arrow 10 s after launch even if it never hits anything.
        StartCoroutine(DestroyTimer(10));
        transform.LookAt(new Vector3(target.position.x, target.position.y + dist / 3, target.position.z));
        speed += dist * 3;
    }

    private void FixedUpdate()
    {
        // Until a hit, speed drains and the arrow rotates each physics step. With speed 30 and
        // decelerationSpeed 10, this stops after about 3 s. The rotation keeps going after the
        // force has stopped.
        if(speed > 0 && !Hitted)
        {
            speed -= decelerationSpeed * Time.deltaTime;
            transform.Rotate(decelerationRotate * Time.deltaTime, 0, 0);
        }

        if (move)
        {
            rb.AddForce(transform.forward * speed);
        }
    }

    public IEnumerator StopMoving()
    {
        yield return new WaitForSeconds(.2f);
        move = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Hitted lets only the first matching contact count. The pitch is randomised on every
        // trigger entry, including entries that do nothing.
        if (Hitted == false)
        {
            aSource.pitch = Random.Range(.9f, 1.1f);
            // When againstEnemy is true, the arrow damages the Enemy and EnemyTNT tags; when
            // false, it damages Friendly and FriendlyTNT. Any other tag leaves the arrow flying.
            if (againstEnemy)
            {
                if (other.gameObject.tag == "Enemy")
                {
                    other.gameObject.GetComponent<HealthStats>().curHealth -= power;
                    // The two bleeding coroutines are started by name only when the victim's bleed
                    // flag is false, so a second arrow does not start another pair.
                    if (applyBleed && !other.gameObject.GetComponent<HealthStats>().bleed)
                    {
                        other.gameObject.GetComponent<HealthStats>().StartCoroutine("Bleeding");
                        other.gameObject.GetComponent<HealthStats>().StartCoroutine("StopBleeding");
                    }
                    // Parenting the arrow to the hip transform and freezing its body keeps it
                    // stuck to the moving unit. Its physics collider then turns solid.
                    transform.parent = other.gameObject.GetComponent<RigHips>().HipTransform;
                    rb.constraints = RigidbodyConstraints.FreezeAll;
                    Hitted = true;
                    physicsCollider.isTrigger = false;

                    // An enemy that has no target and is not attacking switches its target to the
                    // shooter. TNT hits make no such switch.
                    if (other.GetComponent<EnemyAI>().target == null && !other.GetComponent<EnemyAI>().attacking)
                    {
                        other.GetComponent<EnemyAI>().target = owner;
                    }

                    aSource.PlayOneShot(hitSound);
                    // This timer runs alongside the 10 s one from Start, and whichever ends first
                    // destroys the arrow.
                    StartCoroutine(DestroyTimer(destroyTime));
                }
                if (other.gameObject.tag == "EnemyTNT")
                {
                    other.gameObject.GetComponent<HealthStats>().curHealth -= power;
                    if (applyBleed && !other.gameObject.GetComponent<HealthStats>().bleed)
                    {
                        other.gameObject.GetComponent<HealthStats>().StartCoroutine("Bleeding");
                        other.gameObject.GetComponent<HealthStats>().StartCoroutine("StopBleeding");
                    }
                    transform.parent = other.gameObject.GetComponent<RigHips>().HipTransform;
                    rb.constraints = RigidbodyConstraints.FreezeAll;
                    Hitted = true;
                    physicsCollider.isTrigger = false;

                    aSource.PlayOneShot(hitSound);
                    StartCoroutine(DestroyTimer(destroyTime));
                }
            }
            else
            {
                if (other.gameObject.tag == "Friendly")
                {
                    other.gameObject.GetComponent<HealthStats>().curHealth -= power;
                    if (applyBleed && !other.gameObject.GetComponent<HealthStats>().bleed)
                    {
                        other.gameObject.GetComponent<HealthStats>().StartCoroutine("Bleeding");
                        other.gameObject.GetComponent<HealthStats>().StartCoroutine("StopBleeding");
                    }
                    transform.parent = other.gameObject.GetComponent<RigHips>().HipTransform;
                    rb.constraints = RigidbodyConstraints.FreezeAll;
                    Hitted = true;
                    physicsCollider.isTrigger = false;

                    // Attack.attacking mirrors the unit's melee animator flags, so a unit that is
                    // mid-swing keeps its current target.
                    if (other.GetComponent<Attack>().target == null && !other.GetComponent<Attack>().attacking)
                    {
                        other.GetComponent<Attack>().target = owner;
                    }

                    aSource.PlayOneShot(hitSound);
                    StartCoroutine(DestroyTimer(destroyTime));
                }
                if (other.gameObject.tag == "FriendlyTNT")
                {
                    other.gameObject.GetComponent<HealthStats>().curHealth -= power;
                    if (applyBleed && !other.gameObject.GetComponent<HealthStats>().bleed)
                    {
                        other.gameObject.GetComponent<HealthStats>().StartCoroutine("Bleeding");
                        other.gameObject.GetComponent<HealthStats>().StartCoroutine("StopBleeding");
                    }
                    transform.parent = other.gameObject.GetComponent<RigHips>().HipTransform;
                    rb.constraints = RigidbodyConstraints.FreezeAll;
                    Hitted = true;
                    physicsCollider.isTrigger = false;

                    aSource.PlayOneShot(hitSound);
                    StartCoroutine(DestroyTimer(destroyTime));
                }
            }
        }
    }

    public IEnumerator DestroyTimer(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
