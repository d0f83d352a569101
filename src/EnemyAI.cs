/*
 * Each frame, Update clears a dead target, picks a new one through NearestTarget, then either
 * stops and aims (ranged) or walks to the aim point (melee), and sets the animator bools that the
 * attack animations act on. Melee units turn their weapons' canDamage on only while in reach, and
 * they slow a carrier they engage. FireArrow is reached through the FireArrow animation event and
 * hands the current target to RangedWeapon.SpawnArrow.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Drives one enemy unit, Attack's counterpart: takes the nearest living Friendly or FriendlyTNT within
/// sight, closes in and swings, or shoots while it is within shotRange if ranged.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    Animator anim;
    NavMeshAgent mNavMeshAgent;
    public GameObject target;
    public GameObject myWeapon;
    public GameObject secondWeapon;
    public bool isRanged;
    public float shotRange;
    public float sightRange;
    internal bool attacking;
    public int attackRnd;

    void Start()
    {
        anim = GetComponent<Animator>();
        mNavMeshAgent = GetComponent<NavMeshAgent>();
        attackRnd = Random.Range(0, 2);
    }

    void Update()
    {
        if (GetComponent<HealthStats>().death)
        {
            // A dead unit disarms its weapons and frees a carrier it was slowing, since only this
            // line in the class sets slowing back to false.
            CanDamage(false);
            if (target != null && target.tag == "FriendlyTNT")
            {
                target.GetComponent<TNTMove>().slowing = false;
            }
            return;
        }
        if (target != null && target.GetComponent<HealthStats>().death)
        {
            target = null;
        }
        if (target == null)
        {
            target = NearestTarget(transform.position, "Friendly", "FriendlyTNT", isRanged ? shotRange : sightRange);
        }
        attacking = !isRanged && (anim.GetBool("attacking") || anim.GetBool("attacking2"));
        if (mNavMeshAgent.velocity.sqrMagnitude > 0.1f)
        {
            anim.SetBool("walking", true);
            anim.SetBool("attacking", false);
            anim.SetBool("attacking2", false);
        }
        if (target == null)
        {
            anim.SetBool("attacking", false);
            anim.SetBool("attacking2", false);
            mNavMeshAgent.isStopped = false;
            CanDamage(false);
            return;
        }

        Vector3 aim = target.tag == "FriendlyTNT" ? target.GetComponent<TNTMove>().targetPivot.position : target.transform.position;
        float dist = Vector3.Distance(transform.position, aim);
        if (isRanged)
        {
            if (dist > shotRange)
            {
                // Out of range: drop the target and search again next frame; the ranged branch
                // sets no destination, so the unit does not walk after it.
                target = null;
                return;
            }
            transform.LookAt(aim);
            mNavMeshAgent.isStopped = true;
            anim.SetBool("attacking", true);
            return;
        }

        if (target.tag == "FriendlyTNT")
        {
            target.GetComponent<TNTMove>().slowing = true;
        }
        mNavMeshAgent.destination = aim;
        // In range needs all three conditions: straight distance to the aim within
        // stoppingDistance, path distance within it too, and being nearly stopped. A unit still
        // sliding in at 1 unit/s has a squared speed of 1, which is above 0.1, so it is not yet in
        // range.
        bool inRange = dist <= mNavMeshAgent.stoppingDistance && mNavMeshAgent.remainingDistance <= mNavMeshAgent.stoppingDistance && mNavMeshAgent.velocity.sqrMagnitude < 0.1f;
        if (inRange)
        {
            // A new swing is picked only once the current state has played through and no
            // transition is running, so a swing is not swapped mid-animation.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !anim.IsInTransition(0))
            {
                attackRnd = Random.Range(0, 2);
            }
            anim.SetBool("attacking", attackRnd == 0);
            anim.SetBool("attacking2", attackRnd != 0);
            Vector3 lookRotation = aim - transform.position;
            lookRotation.y = 0;
            // Time.deltaTime * 550 is above 1 for any frame longer than about 2 ms, and Slerp
            // clamps it, so the turn completes within one frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookRotation), Time.deltaTime * 550);
        }
        CanDamage(inRange);
    }

    void CanDamage(bool value)
    {
        if (isRanged) return;
        myWeapon.GetComponent<Weapon>().canDamage = value;
        if (secondWeapon != null)
        {
            secondWeapon.GetComponent<Weapon>().canDamage = value;
        }
    }

    /// <summary>
    /// The nearest living unit tagged unitTag or tntTag within range; a carrier is measured to its targetPivot.
    /// </summary>
    public static GameObject NearestTarget(Vector3 from, string unitTag, string tntTag, float range)
    {
        GameObject nearest = null;
        foreach (string tag in new[] { unitTag, tntTag })
        {
            foreach (GameObject unit in GameObject.FindGameObjectsWithTag(tag))
            {
                Vector3 aim = tag == tntTag ? unit.GetComponent<TNTMove>().targetPivot.position : unit.transform.position;
                float dist = Vector3.Distance(from, aim);
                if (!unit.GetComponent<HealthStats>().death && dist <= range)
                {
                    nearest = unit;
                    // Shrinking range to each match means a later candidate replaces it only when
                    // at least as near; with range 12 and living units at 8 then 5, the 8 is taken
                    // first, then replaced by the 5.
                    range = dist;
                }
            }
        }
        return nearest;
    }

    public void FireArrow()
    {
        myWeapon.GetComponent<RangedWeapon>().SpawnArrow(target.transform);
    }
}
