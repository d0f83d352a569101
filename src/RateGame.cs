/*
 * Shows a rating prompt in the main menu once when the saved level is 9 and once when it is 13,
 * clearing and saving each flag so the prompt does not come back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RateGame : MonoBehaviour
{
    public GameObject rateGameUI;

    void Start(){
        rateGameUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
            if(SceneManager.GetActiveScene().name == "MainMenu"){
                // The reference becomes null when its scene object is destroyed, so it is found
                // again by tag; FindGameObjectWithTag finds only active objects, and the prompt is
                // hidden right after it is found.
                if(rateGameUI == null){
                    rateGameUI = GameObject.FindGameObjectWithTag("RateGameUI").gameObject;
                    rateGameUI.SetActive(false);
                }
                if(gameObject.GetComponent<SaveData>().level == 9 && gameObject.GetComponent<SaveData>().canRateGame1){
                    rateGameUI.SetActive(true);
                    gameObject.GetComponent<SaveData>().canRateGame1 = false;
                    gameObject.GetComponent<SaveData>().Save();
                }
                if(gameObject.GetComponent<SaveData>().level == 13 && gameObject.GetComponent<SaveData>().canRateGame2){
                    rateGameUI.SetActive(true);
                    gameObject.GetComponent<SaveData>().canRateGame2 = false;
                    gameObject.GetComponent<SaveData>().Save();
                }
        }
    }
}
