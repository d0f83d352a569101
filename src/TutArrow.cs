/*
 * Each frame in the Level1 scene, shows the tutorial arrow only while the fourth message,
 * TutNum[3], is active; in other scenes it stays hidden from Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutArrow : MonoBehaviour
{
    public GameObject tutArrow;

    private void Start()
    {
        tutArrow.SetActive(false);
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            if (GameObject.FindGameObjectWithTag("Tutorial").GetComponent<Tutorial>().TutNum[3].activeInHierarchy )
            {
                tutArrow.SetActive(true);
            }
            else
            {
                tutArrow.SetActive(false);
            }
        }
    }
}
