/*
 * Runs a friendly unit's combat each frame. It picks the nearest Enemy or EnemyTNT, walks to it
 * with the NavMeshAgent, and sets animator attack flags and weapon damage. Melee units chase and
 * strike, while ranged units stop, face the target and loop their attack; FireArrow passes the
 * current target to a RangedWeapon. It reads HealthStats for death, ClickMove.moveBack to pause
 * targeting and attacks, and TNTMove for a carrier's pivot and slowing flag. Arrow reads the
 * attacking field to decide whether a hit unit retargets.
 */
using UnityEngine;
using TMPro;

public class Attack : MonoBehaviour
{
    Animator anim;
    internal UnityEngine.AI.NavMeshAgent mNavMeshAgent;
    public GameObject target;
    public GameObject myWeapon;
    public GameObject secondWeapon;
    public bool isRanged;
    public float shotRange;
    public float sightRange;
    /// <summary>
    /// Copied from the melee animator flags each frame. It is written only on the melee path, so
    /// ranged units keep its default of false.
    /// </summary>
    internal bool attacking;
    float dist;
    /// <summary>
    /// Selects which of the two melee attack animations plays. Random.Range with ints excludes the
    /// maximum, so the value is 0 or 1.
    /// </summary>
    public int attackRnd;
    void Start()
    {
        anim = GetComponent<Animator>();
        mNavMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        attackRnd = Random.Range(0, 2);
    }

    void Update()
    {
        // A dead unit turns off melee damage and clears slowing on an EnemyTNT target, then skips
        // the rest of the frame.
        if(GetComponent<HealthStats>().death)
        {
            if (!isRanged)
            {
                myWeapon.GetComponent<Weapon>().canDamage = false;
                if (secondWeapon != null)
                {
                    secondWeapon.GetComponent<Weapon>().canDamage = false;
                }
                GameObject findTNT = GameObject.FindGameObjectWithTag("EnemyTNT");
                if (findTNT != null)
                {
                    if (target != null && target.tag == "EnemyTNT")
                    {
                        target.GetComponent<TNTMove>().slowing = false;
                    }
                }
            }
            return;
        }
        // Dropping a dead target first lets the search below replace it in the same frame.
        if(target != null && target.GetComponent<HealthStats>().death)
        {
            target = null;
        }
        // There is no search while moveBack is set. Ranged units search within shotRange and melee
        // units within sightRange.
        if(target == null && !GetComponent<ClickMove>().moveBack)
        {
            target = EnemyAI.NearestTarget(transform.position, "Enemy", "EnemyTNT", isRanged ? shotRange : sightRange);
        }
        if (!isRanged)
        {
            if (anim.GetBool("attacking") == true || anim.GetBool("attacking2") == true)
            {
                attacking = true;
            }
            else
            {
                attacking = false;
            }
        }
        // A squared speed above 0.1 (about 0.32 units/s) cancels the attack flags in favour of
        // walking. Walking is not reset anywhere in this method.
        if (mNavMeshAgent.velocity.sqrMagnitude > 0.1f)
        {
            anim.SetBool("walking", true);
            anim.SetBool("attacking", false);
            if (!isRanged)
            {
                anim.SetBool("attacking2", false);
            }
        }
            

        if (target != null)
        {
            if (target.tag == "Enemy")
            {
                dist = Vector3.Distance(transform.position, target.transform.position);
            } else
            {
                // TNT targets are measured from their targetPivot, and a melee attacker marks them
                // as slowing while it is engaged.
                dist = Vector3.Distance(transform.position, target.GetComponent<TNTMove>().targetPivot.position);
                if (!isRanged)
                {
                    target.GetComponent<TNTMove>().slowing = true;
                }
            }
            // A ranged unit drops a target that has moved beyond shotRange. The branches below
            // then see null and skip.
            if (isRanged && dist > shotRange)
            {
                target = null;
            }
            if (!isRanged)
            {
                if (target.tag == "Enemy")
                {
                    mNavMeshAgent.destination = target.transform.position;
                } else
                {
                    mNavMeshAgent.destination = target.GetComponent<TNTMove>().targetPivot.position;
                }

                // The unit strikes only when the straight-line and path distances are both within
                // stoppingDistance, it is not retreating, and it has nearly stopped.
                if (dist <= mNavMeshAgent.stoppingDistance && mNavMeshAgent.remainingDistance <= mNavMeshAgent.stoppingDistance && GetComponent<ClickMove>().moveBack == false)
                {
                    if (mNavMeshAgent.velocity.sqrMagnitude < 0.1f)
                    {
                        // The attack variant is re-rolled only after the current state has played
                        // through (normalizedTime ≥ 1) and no transition is under way, so a swing
                        // is not swapped midway.
                        if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !anim.IsInTransition(0))
                        {
                            attackRnd = Random.Range(0, 2);
                        }

                        if (attackRnd == 0)
                        {
                            anim.SetBool("attacking", true);
                            anim.SetBool("attacking2", false);
                        }
                        else
                        {
                            anim.SetBool("attacking", false);
                            anim.SetBool("attacking2", true);
                        }
                        if (target.tag == "Enemy")
                        {
                            Vector3 lookRotation = target.transform.position - transform.position;
                            lookRotation.y = 0;
                            Quaternion toRotation = Quaternion.LookRotation(lookRotation);
                            // At 60 fps the Slerp factor is about 9 and clamps to 1, so the unit
                            // effectively snaps to face the target. Zeroing y keeps it upright.
                            transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * 550);
                        } else
                        {
                            Vector3 lookRotation = target.GetComponent<TNTMove>().targetPivot.position - transform.position;
                            lookRotation.y = 0;
                            Quaternion toRotation = Quaternion.LookRotation(lookRotation);
                            transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * 550);
                        }

                        
                        // Weapons deal damage only while canDamage is on. It stays on until the
                        // unit is out of reach and the attack animation has ended.
                        myWeapon.GetComponent<Weapon>().canDamage = true;
                        if (secondWeapon != null)
                        {
                            secondWeapon.GetComponent<Weapon>().canDamage = true;
                        }
                    }
                } else if(attacking == false)
                {
                    // Out of reach, damage is switched off only after the attack flags clear, so a
                    // swing in progress can still land.
                    myWeapon.GetComponent<Weapon>().canDamage = false;
                    if (secondWeapon != null)
                    {
                        secondWeapon.GetComponent<Weapon>().canDamage = false;
                    }
                }
                
            } else if(target != null)
            {
                // A ranged unit turns fully toward the target, including in height, and halts with
                // its attack animation on.
                transform.LookAt(target.transform.position);
                mNavMeshAgent.isStopped = true;
                anim.SetBool("attacking", true);
            }
           
        } else
        {
            
            // With no target, each attack flag is cleared once the animator is in that attack
            // state, and the agent resumes moving.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
            {
                anim.SetBool("attacking", false);
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack2"))
            {
                anim.SetBool("attacking2", false);
            }
            mNavMeshAgent.isStopped = false;
        }

        // Retreating cancels a running attack animation in the same way.
        if (GetComponent<ClickMove>().moveBack)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
            {
                anim.SetBool("attacking", false);
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack2"))
            {
                anim.SetBool("attacking2", false);
            }
        }
    }

    public void FireArrow()
    {
        // Needs a non-null target when called, because the shot is given the target's transform.
        myWeapon.GetComponent<RangedWeapon>().SpawnArrow(target.transform);
    }
}
