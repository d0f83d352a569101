using UnityEngine;

public class TireRotate : MonoBehaviour
{
    public float rotateSpeed;

    // Update is called once per frame
    void Update()
    {
        // Spins around local up at rotateSpeed degrees per second.
        transform.Rotate (Vector3.up * rotateSpeed * Time.deltaTime);
    }
}
