/*
 * Shows tutorial messages one after another, starting from the first, and freezes game time while
 * gameStop is set.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public bool gameStop;

    public GameObject[] TutNum;

    private void Start()
    {
        for (int i = 0; i <= TutNum.Length - 1; i++) TutNum[i].SetActive(false);

        TutNum[0].SetActive(true); // habilita a primeira mensagem
    }

    private void Update()
    {
        if (gameStop)
        {
            // A timeScale of 0 also pauses WaitForSeconds and physics until gameStop is cleared.
            Time.timeScale = 0f;
        }
        else Time.timeScale = 1f;

        if (Input.GetMouseButtonDown(0))
        {
            // Only messages 1 and 6 advance on a click, so TutNum needs at least 7 entries.
            if (TutNum[1].activeInHierarchy) NextTutorial();
            
            // Para o tutorial no favor trebuchet
            if (TutNum[6].activeInHierarchy) NextTutorial();
        }
    }

    /// <summary>
    /// Moves from the first active message to the next; on the last one it only hides it, leaving
    /// none shown.
    /// </summary>
    public void NextTutorial()
    {
        for (int i = 0; i <= TutNum.Length - 1; i++)
        {
            if (TutNum[i].activeInHierarchy)
            {
                if (TutNum[i] != TutNum[TutNum.Length-1]) TutNum[i+1].SetActive(true);

                TutNum[i].SetActive(false);

                return;
            }
        }
    }
}
