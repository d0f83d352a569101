/*
 * Holds a reference to a rig's hip transform for other code to read.
 */
using UnityEngine;

public class RigHips : MonoBehaviour {
    public Transform HipTransform;
}
