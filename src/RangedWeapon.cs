/*
 * Spawns an arrow at spawnPoint's position and rotation and gives its Arrow component the target
 * and owner.
 */
using UnityEngine;

public class RangedWeapon : MonoBehaviour
{
    public GameObject owner;
    public GameObject arrow;
    public Transform spawnPoint;

    public void SpawnArrow(Transform target){
        GameObject arrowInstance = Instantiate(arrow, spawnPoint.position, spawnPoint.rotation);
        arrowInstance.GetComponent<Arrow>().target = target;
        arrowInstance.GetComponent<Arrow>().owner = owner;
    }
}
