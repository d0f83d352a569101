/*
 * Invokes the startLevel UnityEvent once, when this component starts.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnaltyicsTrackCode : MonoBehaviour
{
    public UnityEvent startLevel;
    private void Start()
    {
        startLevel.Invoke();
    }
}
