// Stand-in for the PolyNav 2D pathfinding package: no navigation mesh or obstacles; the agent
// walks in a straight line to its goal in x/y at maxSpeed and raises OnDestinationReached on
// arrival. Only the members the game scripts use.
using UnityEngine;

namespace PolyNav
{
    public class PolyNavAgent : MonoBehaviour
    {
        private const float ArriveDistance = 0.0001f;

        public float maxSpeed = 3.5f;

        /// <summary>Kept for the scripts that set it; the agent does not rotate.</summary>
        public float rotateSpeed = 350f;

        private Vector2 goal;

        public event System.Action OnDestinationReached;

        public bool hasPath { get; private set; }

        public bool SetDestination(Vector2 goal)
        {
            this.goal = goal;
            hasPath = true;
            return true;
        }

        /// <summary>
        /// Moves at most maxSpeed * Time.deltaTime toward the goal, keeping z. On arrival the path
        /// is cleared and OnDestinationReached is raised once.
        /// </summary>
        private void Update()
        {
            if (!hasPath)
            {
                return;
            }

            Vector3 position = transform.position;
            Vector2 next = Vector2.MoveTowards(new Vector2(position.x, position.y), goal, maxSpeed * Time.deltaTime);
            transform.position = new Vector3(next.x, next.y, position.z);

            if (Vector2.Distance(next, goal) <= ArriveDistance)
            {
                hasPath = false;
                OnDestinationReached?.Invoke();
            }
        }
    }
}
