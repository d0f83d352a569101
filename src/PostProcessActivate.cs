/*
 * After 1.5 s it estimates frame rate as 1/Time.smoothDeltaTime; for example, 0.04 s gives 25 fps,
 * which is under 30, so post-processing is turned off and fullscreen drops to 1280×720, and
 * otherwise it is set to 1920×1080.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessActivate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CheckFPS());
    }

    public IEnumerator CheckFPS(){
        yield return new WaitForSeconds(1.5f);
        if ((1/Time.smoothDeltaTime) < 30){
            gameObject.GetComponent<PostProcessLayer>().enabled = false;
            Screen.SetResolution(1280, 720, true);
        }else{
            Screen.SetResolution(1920, 1080, true);    
        }
    }
}
