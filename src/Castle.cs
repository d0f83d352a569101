/*
 * Swaps castle models: the intact one shows at start, and Destruct shows the destroyed one
 * instead.
 */
using UnityEngine;

public class Castle : MonoBehaviour
{
    public GameObject destructCastle;
    public GameObject normalCastle;
    void Start()
    {
        destructCastle.SetActive(false);
        normalCastle.SetActive(true);
    }

    public void Destruct()
    {
        destructCastle.SetActive(true);
        normalCastle.SetActive(false);
    }
}
