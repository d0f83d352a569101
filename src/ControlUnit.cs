using UnityEngine;

/// <summary>
/// The unit that the player tapped; CameraMove follows it.
/// </summary>
public class ControlUnit : MonoBehaviour
{
    public GameObject controlledUnit;
}
