/*
 * Spawns friendly units for mana and tracks per-type cooldowns and army capacity. A coroutine adds
 * mana at a fixed interval, Update drains the cooldown fill images and refreshes the mana and
 * capacity display, and Spawn checks lock, cooldown, capacity and cost before it creates a unit
 * and starts its cooldown. stickNumber is written from outside, by StickmanCommand's living count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class StickmanSpawner : MonoBehaviour
{
    public bool castleDestroyed;
    public int maxMana;
    public int curMana;
    public int manaIncrease;
    public float manaIncreaseTime = 1f;
    public TextMeshProUGUI manaText;
    public Image manaImage;

    public GameObject EliteGiantPrefab;
    public GameObject[] sticmanPrefab;
    public float[] sticmanCooldown;
    public int[] stickmanMana;
    public Image[] StickmanTimer;
    public int maxStickNumber;
    public int stickNumber;
    public TextMeshProUGUI capacityText;

    /// <summary>
    /// Indexed by unit type, in parallel with sticmanPrefab, sticmanCooldown, stickmanMana and
    /// StickmanTimer, which must be at least as long.
    /// </summary>
    bool[] canSpawn;
    bool[] locked;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ManaRecover());
        canSpawn = new bool[sticmanPrefab.Length];
        locked = new bool[sticmanPrefab.Length];
        for(int i = 0; i < canSpawn.Length; i++){
            canSpawn[i] = true;
        }

        // A pending fullMana flag on WarExtras fills mana once and is then cleared, so it applies
        // to one battle only.
        if(GameObject.FindGameObjectWithTag("GameManager").GetComponent<WarExtras>().fullMana){
            curMana = maxMana;
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<WarExtras>().fullMana = false;
        }

        if(GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveData>().eliteGiant){
            Instantiate(EliteGiantPrefab, transform.position, transform.rotation);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < sticmanPrefab.Length; i++){
            // Each image drops by 1/cooldown per second, so it empties over the cooldown; for
            // example, a 4 s cooldown drains 0.25 per second from the 1 set at spawn.
            StickmanTimer[i].fillAmount -= 1/sticmanCooldown[i] * Time.deltaTime;
        }
        // The cast avoids integer division, which would turn 40/100 into 0 instead of 0.4.
        manaImage.fillAmount = (float)curMana/maxMana;
        manaText.text = "" + curMana;
        capacityText.text = "" + stickNumber + " / " + maxStickNumber;
        // ManaRecover can overshoot, for example 95 + 10 with a maximum of 100 gives 105, which is
        // clamped here back to 100.
        if(curMana > maxMana){
            curMana = maxMana;
        }
    }

    /// <summary>
    /// Runs for the lifetime of this component and adds manaIncrease every manaIncreaseTime seconds
    /// while mana is below the maximum.
    /// </summary>
    public IEnumerator ManaRecover(){
        while(true){
            if(curMana < maxMana){
                curMana += manaIncrease;
            }
            yield return new WaitForSeconds(manaIncreaseTime);
        }
    }

    public void Spawn(int number){
        if(!castleDestroyed){
            // In Level1, the visible tutorial step decides which of the first three types are
            // locked, so Level1 needs at least three types; in other scenes locked keeps its
            // all-false default.
            if(SceneManager.GetActiveScene().name == "Level1"){
                if(GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().TutNum[0].activeInHierarchy){
                    locked[0] = false;
                    locked[1] = true;
                    locked[2] = true;
                }else if(GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().TutNum[2].activeInHierarchy){
                    locked[0] = true;
                    locked[1] = true;
                    locked[2] = false;
                }else{
                    locked[0] = false;
                    locked[1] = false;
                    locked[2] = false;
                }
            }    
            
            if(!locked[number]){
                if(canSpawn[number] && stickNumber < maxStickNumber && curMana >= stickmanMana[number]){
                    Instantiate(sticmanPrefab[number], transform.position, transform.rotation);
                    StartCoroutine(Cooldown(sticmanCooldown[number], number));
                    canSpawn[number] = false;
                    StickmanTimer[number].fillAmount = 1f;
                    curMana -= stickmanMana[number];
                }

                // Type 2 has a second path with no capacity check, so it can spawn even at full
                // capacity; if the block above already spawned it, canSpawn is false and this
                // block does nothing.
                if(number == 2 && canSpawn[number] && curMana >= stickmanMana[number]){
                    Instantiate(sticmanPrefab[number], transform.position, transform.rotation);
                    StartCoroutine(Cooldown(sticmanCooldown[number], number));
                    canSpawn[number] = false;
                    StickmanTimer[number].fillAmount = 1f;
                    curMana -= stickmanMana[number];
                }
            }
            
            // Tutorial steps 0 and 2 move on when the button for their unit type is pressed,
            // whether or not a unit was spawned.
            if(SceneManager.GetActiveScene().name == "Level1" && number == 0 && GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().TutNum[0].activeInHierarchy){
                GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().NextTutorial();
            }
            if(SceneManager.GetActiveScene().name == "Level1" && number == 2 && GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().TutNum[2].activeInHierarchy){
                GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().NextTutorial();
            }
        }
    }

    /// <summary>
    /// Turns spawning back on for one type after its cooldown; until then Spawn ignores that type.
    /// </summary>
    public IEnumerator Cooldown(float waitTimer, int stick){
        yield return new WaitForSeconds(waitTimer);
        canSpawn[stick] = true;
    }

}
