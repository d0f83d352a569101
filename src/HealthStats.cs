using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Health of one unit. Arrows start Bleeding and StopBleeding by name. A unit whose health reaches 0 dies
/// and is removed 1.5 s later; TNT carriers die through their own path in TNTMove.
/// </summary>
public class HealthStats : MonoBehaviour
{
    public float maxHealth;
    public float curHealth;
    public bool death;
    public bool bleed;
    public float bleedDamage = 1;
    public float bleedTime = 3;

    void Update()
    {
        if (curHealth <= 0 && !death && GetComponent<TNTMove>() == null)
        {
            death = true;
            GetComponent<Collider>().enabled = false;
            GetComponent<NavMeshAgent>().enabled = false;
            GetComponent<Animator>().SetBool("die", true);
            if (GameObject.FindGameObjectWithTag("ControlUnit").GetComponent<ControlUnit>().controlledUnit == gameObject)
            {
                GameObject.FindGameObjectWithTag("ControlUnit").GetComponent<ControlUnit>().controlledUnit = null;
            }
            StartCoroutine(DestroySelf());
        }
    }

    public IEnumerator Bleeding()
    {
        bleed = true;
        while (bleed)
        {
            curHealth -= bleedDamage;
            yield return new WaitForSeconds(1);
        }
    }

    public IEnumerator StopBleeding()
    {
        yield return new WaitForSeconds(bleedTime);
        bleed = false;
    }

    public IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
