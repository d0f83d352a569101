// Stand-in for UnityEngine.AI.NavMeshAgent: while enabled and not stopped, it moves straight toward its
// destination at speed until within stoppingDistance. No navigation mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 velocity { get; private set; }
        bool hasPath;
        Vector3 target;

        public Vector3 destination
        {
            get => hasPath ? target : transform.position;
            set { target = value; hasPath = true; }
        }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0;

        void Update()
        {
            float step = isStopped ? 0 : System.Math.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
            velocity = step > 0 ? (target - transform.position).normalized * speed : Vector3.zero;
            if (step > 0) transform.position = transform.position + (target - transform.position).normalized * step;
        }

        void OnDisable() => velocity = Vector3.zero;
    }
}
