/*
 * Handlers for UI buttons. Each one finds the object tagged GameManager and forwards to its
 * AdManager reward video or a Purchaser buy method.
 */
using UnityEngine;

public class ButtonBehaviour : MonoBehaviour
{
    public void StartFullMana()
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<AdManager>().RewardVideo();
    }

    public void BuyGiant()
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<Purchaser>().BuyGiant();
    }

    public void BuyNoAds()
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<Purchaser>().BuyNoAds();
    }
}
