/*
 * Makes a NavMesh agent wander. Whenever it has no path, it picks a random point within 50 units,
 * snaps that point to the nearest NavMesh position and sets it as the destination.
 */
using UnityEngine;
using UnityEngine.AI;

public class bl_RandomBot : MonoBehaviour
{

    NavMeshAgent m_Agent;

    void FixedUpdate()
    {
        if (!Agent.hasPath)
        {
            RandomBot();
        }
    }

    void RandomBot()
    {
        float radius = 50;
        Vector3 randomDirection = Random.insideUnitSphere * radius;
        randomDirection += transform.position;
        NavMeshHit hit;
        NavMesh.SamplePosition(randomDirection, out hit, radius, 1);
        Vector3 finalPosition = hit.position;
        Agent.SetDestination(finalPosition);
    }

    NavMeshAgent Agent
    {
        get
        {
            // Looks up the NavMeshAgent on first access and caches it for later calls.
            if (m_Agent == null) {
                m_Agent = GetComponent<NavMeshAgent>();
            }
            return m_Agent;
        }
    }
}
