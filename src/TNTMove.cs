/*
 * Drives a TNT unit that walks toward the object tagged targetTag and, once within 7 units, arms a
 * six-second fuse. If the unit is still alive when the fuse ends, it destroys that castle, kills
 * the opposing side's units and TNT, and ends the match with a victory or defeat banner before
 * loading the main menu. The HealthStats component on the same object holds the health and death
 * state read every frame; death disables movement and schedules removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TNTMove : MonoBehaviour
{
    public string targetTag;

    /// <summary>
    /// Resolved in Start from targetTag; the agent's destination is set only once there, so a
    /// target that moves later is not followed.
    /// </summary>
    Transform target;
    public Transform targetPivot;
    NavMeshAgent mNavMeshAgent;

    Animator anim;
    public AudioClip explodeSound;
    AudioSource aSource;
    public GameObject caution;

    public Collider physicsCollider;

    public Image healthBar;

    public GameObject explode;

    /// <summary>
    /// Set when the fuse starts; keeps Explosion from starting more than once and stops the agent
    /// on later frames.
    /// </summary>
    bool exploded;

    GameObject saveData;

    public bool slowing;

    /// <summary>
    /// Base agent speed captured in Start, restored whenever slowing is cleared.
    /// </summary>
    float navSpeed;

    private void Start()
    {
        mNavMeshAgent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        aSource = GetComponent<AudioSource>();

        // Every unit starts at full health, whatever curHealth held before.
        GetComponent<HealthStats>().curHealth = GetComponent<HealthStats>().maxHealth;
        
        target = GameObject.FindGameObjectWithTag(targetTag).transform;

        caution.SetActive(false);

        mNavMeshAgent.destination = target.position;

        saveData = GameObject.FindGameObjectWithTag("GameManager");

        navSpeed = mNavMeshAgent.speed;
    }

    private void Update()
    {
        healthBar.fillAmount = GetComponent<HealthStats>().curHealth / GetComponent<HealthStats>().maxHealth;

        if (GetComponent<HealthStats>().curHealth <= 0)
        {
            GetComponent<HealthStats>().death = true;
            physicsCollider.enabled = false;
            anim.SetBool("die", true);
            mNavMeshAgent.enabled = false;
            // Releases player control if this was the controlled unit, so ControlUnit no longer
            // points at an object about to be destroyed.
            if (GameObject.FindGameObjectWithTag("ControlUnit").GetComponent<ControlUnit>().controlledUnit == this.gameObject)
            {
                GameObject.FindGameObjectWithTag("ControlUnit").GetComponent<ControlUnit>().controlledUnit = null;
            }
            StartCoroutine(DestroySelf());
        }

        // animations
        if (mNavMeshAgent.velocity.sqrMagnitude < 0.1f) anim.SetBool("walking", false);
        else anim.SetBool("walking", true);


        // Dead units skip steering and the fuse check, though the death block above and the
        // walking animation still run each frame.
        if (GetComponent<HealthStats>().death) return;

        if (exploded) mNavMeshAgent.isStopped = true;

        // 0.3 is an absolute speed, not a fraction of navSpeed.
        if (slowing) mNavMeshAgent.speed = 0.3f;
        else mNavMeshAgent.speed = navSpeed;

        float dist = Vector3.Distance(transform.position, target.position);

        // trigger de bomba
        if (!exploded && dist < 7)
        {
            // Example: with the target 6.5 units away this runs once; exploded then makes later
            // frames halt the agent while the fuse burns.
            StartCoroutine(Explosion());
            caution.SetActive(true);
            exploded = true;
        }
    }

    
    public IEnumerator Explosion()
    {
        // The fuse: if the unit dies within these 6 seconds, nothing below happens.
        yield return new WaitForSeconds(6);

        if (! GetComponent<HealthStats>().death)
        {
            Instantiate(explode, transform.position, Quaternion.identity);
            caution.SetActive(false);

            // checks if tnt is friendly or enemy
            
            if (targetTag == "EnemyCastle")
            {
                // A friendly TNT reached the enemy castle: flag the enemy spawner, then zero the
                // health of the first EnemyTNT found and of every Enemy so their own Update
                // handles their death.
                GameObject.FindGameObjectWithTag("EnemySpawner").GetComponent<EnemySpawn>().castleDestroyed = true;

                GameObject enemyTNT = GameObject.FindGameObjectWithTag("EnemyTNT");
                if (enemyTNT != null) enemyTNT.GetComponent<HealthStats>().curHealth = 0;

                // Destrói inimigos restantes se existir algum
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                
                for (int i = 0; i < enemies.Length; i++)
                {
                    enemies[i].GetComponent<HealthStats>().curHealth = 0;
                }

                // level is 1-based, so level 1 marks passedLevel[0].
                saveData.GetComponent<SaveData>().passedLevel[saveData.GetComponent<SaveData>().level - 1] = true;

                // Advances to the next level unless already at the last; with 3 entries, level 3
                // stays 3.
                if (saveData.GetComponent<SaveData>().level < saveData.GetComponent<SaveData>().passedLevel.Length) saveData.GetComponent<SaveData>().level += 1;

                saveData.GetComponent<SaveData>().Save();

                StartCoroutine(GameEndVictory());
            }

            if (targetTag == "Castle")
            {
                GameObject.FindGameObjectWithTag("StickmanSpawner").GetComponent<StickmanSpawner>().castleDestroyed = true;

                GameObject friendlyTNT = GameObject.FindGameObjectWithTag("FriendlyTNT");
                if (friendlyTNT != null) friendlyTNT.GetComponent<HealthStats>().curHealth = 0;

                // Destroi inimigos restantes se existir algum
                GameObject[] friendlies = GameObject.FindGameObjectsWithTag("Friendly");
                
                for (int i = 0; i < friendlies.Length; i++)
                {
                    friendlies[i].GetComponent<HealthStats>().curHealth = 0;
                }

                StartCoroutine(GameEndDefeat());
            }
            

            // Runs for either side; the object found by targetTag must carry a Castle component.
            GameObject.FindGameObjectWithTag(targetTag).GetComponent<Castle>().Destruct();

            anim.SetBool("explode", true);
            aSource.PlayOneShot(explodeSound);
        }
    }

    
    public IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(1.5f);

        Destroy(gameObject);
    }

    /// <summary>
    /// Shows the victory banner after 1 second and loads MainMenu 5 seconds later, 6 seconds after
    /// the blast in scaled time.
    /// </summary>
    public IEnumerator GameEndVictory()
    {
        yield return new WaitForSeconds(1f);

        GameObject.FindGameObjectWithTag("UICanvas").GetComponent<GameEndText>().victory.SetActive(true);

        yield return new WaitForSeconds(5);

        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Same timing as GameEndVictory, with the defeat banner.
    /// </summary>
    public IEnumerator GameEndDefeat()
    {
        yield return new WaitForSeconds(1f);

        GameObject.FindGameObjectWithTag("UICanvas").GetComponent<GameEndText>().defeat.SetActive(true);

        yield return new WaitForSeconds(5);

        SceneManager.LoadScene("MainMenu");
    }
}
