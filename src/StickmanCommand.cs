/*
 * Gives group orders to every object tagged Friendly by setting ClickMove flags: Attack sends
 * units forward, Defend sends them back, and the full-attack toggle forces forward movement every
 * frame. Update also counts living friendlies and writes that count to
 * StickmanSpawner.stickNumber, which the spawner checks against its capacity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StickmanCommand : MonoBehaviour
{
    public bool fullAttack;
    public Button fullAttackBtn;
    public GameObject[] allSoldiers;

    /// <summary>
    /// Starts the button in the same palette that FullAttack uses when switching off.
    /// </summary>
    void Start(){
        fullAttackBtn = GameObject.FindGameObjectWithTag("FullAttackButton").GetComponent<Button>();
        ColorBlock colors = fullAttackBtn.colors;
        colors.normalColor = new Color32(125,118,108,255);
        colors.highlightedColor = new Color32(125,118,108,255);
        colors.pressedColor = new Color32(67,66,64,255);
        colors.disabledColor = new Color32(125,118,108,255);
        fullAttackBtn.colors = colors;
    }

    void Update(){
        // Rebuilt every frame, so units spawned or destroyed since the last frame are included;
        // dead units still tagged Friendly are listed but not counted as living.
        GameObject[] allFriendly = GameObject.FindGameObjectsWithTag("Friendly");
        allSoldiers = new GameObject[allFriendly.Length];
        int living = 0;
        for(int i = 0; i < allFriendly.Length; i++){
            allSoldiers[i] = allFriendly[i];
            if(!allFriendly[i].GetComponent<HealthStats>().death) living++;
            // While full attack is on, forward movement is set again each frame, which overrides a
            // Defend order on the next frame.
            if(fullAttack){
                allFriendly[i].GetComponent<ClickMove>().moveForward = true;
            }
        }
        GameObject.FindGameObjectWithTag("StickmanSpawner").GetComponent<StickmanSpawner>().stickNumber = living;
    }

    /// <summary>
    /// Toggles full attack and recolors the button to show the new state; the ColorBlock copy is
    /// assigned back because it is a struct.
    /// </summary>
    public void FullAttack(){
        if(fullAttack){
            fullAttack = false;
            ColorBlock colors = fullAttackBtn.colors;
            colors.normalColor = new Color32(125,118,108,255);
            colors.highlightedColor = new Color32(125,118,108,255);
            colors.pressedColor = new Color32(67,66,64,255);
            colors.disabledColor = new Color32(125,118,108,255);
            fullAttackBtn.colors = colors;
        }else{
            fullAttack = true;
            ColorBlock colors = fullAttackBtn.colors;
            colors.normalColor = new Color32(46,101,154,255);
            colors.highlightedColor = new Color32(46,101,154,255);
            colors.pressedColor = new Color32(36,58,79,255);
            colors.disabledColor = new Color32(46,101,154,255);
            fullAttackBtn.colors = colors;
        }
    }

    public void Attack(){
        // In Level1, pressing Attack while tutorial step 5 is shown moves the tutorial on.
        if(SceneManager.GetActiveScene().name == "Level1" && GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().TutNum[5].activeInHierarchy){
                GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().NextTutorial();
        }
        GameObject[] allFriendly = GameObject.FindGameObjectsWithTag("Friendly");
        for(int i = 0; i <= allFriendly.Length-1; i++){
            // Units left of x = 23, or units that are retreating, are sent forward; units past 23
            // that are not retreating keep their current orders.
            if(allFriendly[i].transform.position.x < 23 || allFriendly[i].GetComponent<ClickMove>().moveBack){
                allFriendly[i].GetComponent<ClickMove>().moveForward = true;
                allFriendly[i].GetComponent<ClickMove>().moveBack = false;
                allFriendly[i].GetComponent<ClickMove>().moveRandom = true;
            }
        }
    }

    public void Defend(){
        GameObject[] allFriendly = GameObject.FindGameObjectsWithTag("Friendly");
        for(int i = 0; i <= allFriendly.Length-1; i++){
            // The mirror of Attack: units right of x = 1, or units that are advancing, are sent
            // back.
            if(allFriendly[i].transform.position.x > 1 || allFriendly[i].GetComponent<ClickMove>().moveForward){
                allFriendly[i].GetComponent<ClickMove>().moveForward = false;
                allFriendly[i].GetComponent<ClickMove>().moveBack = true;
                allFriendly[i].GetComponent<ClickMove>().moveRandom = true;
            }
        }
    }
}
