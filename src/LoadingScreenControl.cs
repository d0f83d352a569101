using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the loading screen and loads the scene named by LoadingLevel on the GameManager. It starts
/// as soon as this object starts.
/// </summary>
public class LoadingScreenControl : MonoBehaviour
{
    public GameObject loadingScreenObj;    //our loading screen object
    public Slider slider;   //our slider

    private AsyncOperation async;   //the async operator

    // Start is called before the first frame update
    void Start()
    {
        LoadScreen();
    }

    public void LoadScreen()
    {
        StartCoroutine (LoadingScreen());   //we call the coroutine that will manage the loading screen
    }

    IEnumerator LoadingScreen()
    {
        loadingScreenObj.SetActive(true);   //enable the loading screen object at the beginning of the coroutine
        // levelName must be set before this scene loads, as MenuButtons does.
        async = SceneManager.LoadSceneAsync(GameObject.FindGameObjectWithTag("GameManager").GetComponent<LoadingLevel>().levelName);    //we start an async operation that will load the new scene in the background
        // Holding activation keeps progress at 0.9 until the check below releases it.
        async.allowSceneActivation = false;
        while (async.isDone == false){  //while the loading is not done
            slider.value = async.progress;
            if(async.progress == 0.9f){
                slider.value = 1;
                async.allowSceneActivation = true;
            }
            yield return null;  //we wait for a frame
        }
    }
}
