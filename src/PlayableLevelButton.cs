/*
 * Recolors a level button every frame from SaveData.passedLevel, using one palette when the level
 * is not marked passed and another when it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayableLevelButton : MonoBehaviour
{
    public int levelNum;

    // Update is called once per frame
    void Update()
    {
        // levelNum is 1-based, so level 1 reads passedLevel[0]. ColorBlock is a struct, so the
        // edited copy must be assigned back for the change to apply.
        if(!GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveData>().passedLevel[levelNum-1]){
            Button button = GetComponent<Button>();
            ColorBlock colors = button.colors;
            colors.normalColor = new Color32(142,54,68,255);
            colors.highlightedColor = new Color32(142,54,68,255);
            colors.pressedColor = new Color32(87,33,42,255);
            colors.disabledColor = new Color32(142,54,68,255);
            button.colors = colors;
        }

        // This check is the opposite of the one above, so exactly one palette is applied each
        // frame.
        if(GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveData>().passedLevel[levelNum-1]){
            Button button = GetComponent<Button>();
            ColorBlock colors = button.colors;
            colors.normalColor = new Color32(75,164,73,255);
            colors.highlightedColor = new Color32(75,164,73,255);
            colors.pressedColor = new Color32(64,118,63,255);
            colors.disabledColor = new Color32(75,164,73,255);
            button.colors = colors;
        }

    }
}
