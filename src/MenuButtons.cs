/*
 * Main menu button handlers that read and write state on the object tagged GameManager: its
 * SaveData level and passed levels, its LoadingLevel scene name and its GameSettings audio flag.
 * Loading a level first stores the target scene name and then opens LoadingScene, whose loader
 * reads that name, so the name must be set before the scene change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using TMPro;

public class MenuButtons : MonoBehaviour
{           
    public TextMeshProUGUI BattleText;
    public GameObject audioOn;
    public GameObject LevelMenuUI;
    public bool[] playableLevel;
    public GameObject giantText;
    public GameObject noAdsText;

    void Start(){
        giantText.SetActive(false);
        noAdsText.SetActive(false);
        LevelMenuUI.SetActive(false);
    }
    /// <summary>
    /// Rebuilt every frame so the label follows SaveData.level after it is loaded or changed;
    /// Escape quits the application.
    /// </summary>
    void Update(){
        BattleText.text = "START BATTLE " + GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveData>().level;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void LoadLevel(){
        // For example, a saved level of 4 gives the scene name "Level4".
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<LoadingLevel>().levelName = ("Level" + GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveData>().level);
        SceneManager.LoadSceneAsync("LoadingScene");
    }

    public void AudioSwitch(){
        // Flips the stored audio flag and shows the on icon only while audio is enabled.
        if(GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameSettings>().audioLevel){
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameSettings>().audioLevel = false;
            audioOn.SetActive(false);
        }else{
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameSettings>().audioLevel = true;
            audioOn.SetActive(true);
        }
    }

    /// <summary>
    /// The two description panels toggle, and opening one closes the other, so at most one is shown
    /// after either call.
    /// </summary>
    public void GiantDescription(){
        if(giantText.activeInHierarchy){
            giantText.SetActive(false);
        }else{
            giantText.SetActive(true);
            noAdsText.SetActive(false);
        }
        
    }
    public void NoAdsDescription(){
        if(noAdsText.activeInHierarchy){
            noAdsText.SetActive(false);
        }else{
            noAdsText.SetActive(true);
            giantText.SetActive(false);
        }
        
    }

    public void LevelsMenuOnOff(){
        if(LevelMenuUI.activeSelf){
            LevelMenuUI.SetActive(false);
        }else{
            LevelMenuUI.SetActive(true);
        }
    }

    /// <summary>
    /// levelNum is 1-based, so levelNum 3 checks passedLevel[2]; if that entry is false the call
    /// does nothing.
    /// </summary>
    public void LoadAnotherLevel(int levelNum){
        if(GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveData>().passedLevel[levelNum-1]){
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<LoadingLevel>().levelName = ("Level" + levelNum);
            SceneManager.LoadSceneAsync("LoadingScene");
        }
    }

    /// <summary>
    /// Opens the game's store page, then hides the rating prompt held by RateGame.
    /// </summary>
    public void RateGame(){
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.LANNENIX.StickmanCastleBattle");
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<RateGame>().rateGameUI.SetActive(false);
    }

    public void NotRateGame(){
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<RateGame>().rateGameUI.SetActive(false);
    }
}
