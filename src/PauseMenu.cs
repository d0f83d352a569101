/*
 * Toggles a pause state, and each frame Update applies it by swapping the pause and game menus and
 * setting Time.timeScale to 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public bool paused;
    public GameObject pauseMenu;
    public GameObject gameMenu;
    // Start is called before the first frame update
    void Start()
    {
        pauseMenu.SetActive(false);
        gameMenu.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Applied every frame, so setting paused from anywhere takes effect on the next frame; a
        // timeScale of 0 stops time-scaled motion and WaitForSeconds timers.
        if(paused){
            pauseMenu.SetActive(true);
            gameMenu.SetActive(false);
            Time.timeScale = 0;
        }else{
            pauseMenu.SetActive(false);
            gameMenu.SetActive(true);
            Time.timeScale = 1;
        }
        
        if(Input.GetKeyDown(KeyCode.Escape)){
            PauseGame();
        }
    }

    public void PauseGame(){
        if(paused){
            paused = false;
        }else{
            paused = true;
        }
    }

    public void GoMainMenu(){
        SceneManager.LoadScene("MainMenu");
    }

}
