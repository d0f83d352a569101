using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Orders of one soldier of the player. Forward sends it to the enemy's side, back to its own; moveRandom asks
/// for a fresh spot there. With no order it stays where StartMove sent it. A tap makes it the controlled unit.
/// </summary>
public class ClickMove : MonoBehaviour
{
    public bool moveForward;
    public bool moveBack;
    public bool moveRandom;
    NavMeshAgent mNavMeshAgent;
    Vector3 spot;

    void Start()
    {
        mNavMeshAgent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (GetComponent<HealthStats>().death) return;
        if (moveForward && (moveRandom || spot.x <= 23))
        {
            spot = new Vector3(Random.Range(24, 28), 0, Random.Range(-2, 4));
        }
        if (moveBack && (moveRandom || spot.x >= 1))
        {
            spot = new Vector3(Random.Range(-1, -5), 0, Random.Range(-2, 4));
        }
        moveRandom = false;
        // A soldier with a target is left to Attack until the target is gone.
        if ((moveForward || moveBack) && GetComponent<Attack>().target == null)
        {
            mNavMeshAgent.destination = spot;
        }
    }

    void OnMouseDown()
    {
        GameObject.FindGameObjectWithTag("ControlUnit").GetComponent<ControlUnit>().controlledUnit = gameObject;
    }
}
