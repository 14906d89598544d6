using UnityEngine;

public class PlantAI : MonoBehaviour {

	UnityEngine.NavMeshAgent agent;
	NavSystem ns;
	Vector3 targetPosition;
	Vector3 escapePosition;
	Transform player;
	Transform tform;
	bool escape;
	public float normalSpeed;
	public float esacpeSpeed;
	public float escapeDistance = 5;
	void Awake()
	{
		agent = GetComponent("NavMeshAgent") as UnityEngine.NavMeshAgent;
		ns = FindObjectOfType<NavSystem>();
		player = GameObject.FindGameObjectWithTag("Player").transform;
		tform = transform;
	}
	void Start () {
		targetPosition = ns.GetRandomPoint();
	}
	void Update () {
		Debug.DrawLine(tform.position, targetPosition,Color.green);

		// Picks a new roaming point once within twice the stopping distance plus one unit.
		if(Vector3.Distance(targetPosition,tform.position) <= agent.stoppingDistance + agent.stoppingDistance + 1)
		{targetPosition = ns.GetRandomPoint();}

		agent.SetDestination(targetPosition);
		// The escape fields are never read; speed is reset to normal every frame.
		escape = false;
		agent.speed = normalSpeed;
	}
}
