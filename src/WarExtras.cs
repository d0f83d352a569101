/*
 * Holds one public fullMana flag; this class never reads it.
 */
using UnityEngine;

public class WarExtras : MonoBehaviour
{
    public bool fullMana;
}
