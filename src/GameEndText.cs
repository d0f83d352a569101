using UnityEngine;

/// <summary>
/// The victory and defeat banners that TNTMove shows when a castle falls; both hidden at the start.
/// </summary>
public class GameEndText : MonoBehaviour
{
    public GameObject victory;
    public GameObject defeat;

    void Start()
    {
        victory.SetActive(false);
        defeat.SetActive(false);
    }
}
