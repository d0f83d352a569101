using UnityEngine;

/// <summary>
/// Sound on or off; MenuButtons.AudioSwitch toggles it and the game's sound follows.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public bool audioLevel = true;

    void Update()
    {
        if (audioLevel)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }
}
