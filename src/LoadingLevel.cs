using UnityEngine;

/// <summary>
/// Carries the name of the level to load across the loading scene; set by MenuButtons, read by LoadingScreenControl.
/// </summary>
public class LoadingLevel : MonoBehaviour
{
    public string levelName;
}
