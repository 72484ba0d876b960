using UnityEngine;
using UnityEngine.AI;

public class NavMeshFollower : MonoBehaviour {
public NavMeshAgent Agent;
public Transform target;

// Use this for initialization
void Start () {
// The agent is searched for on this object and its parents. The destination is set once, so later
// moves of target are not followed.
Agent = GetComponentInParent<NavMeshAgent>();
Agent.SetDestination(target.position);
}

// Update is called once per frame
void Update () {
}
}
