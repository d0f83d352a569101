using UnityEngine;
using UnityEngine.AI;

public class StartMove : MonoBehaviour
{
    internal NavMeshAgent mNavMeshAgent;

    // Start is called before the first frame update
    void Start()
    {
        mNavMeshAgent = GetComponent<NavMeshAgent>();
        // Integer Random.Range excludes max, so z is -2 to 3.
        mNavMeshAgent.destination = new Vector3(Random.Range(-1,-5), 0, Random.Range(-2,4));
    }
}
