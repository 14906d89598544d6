/*
 * Moves a plant over the nav mesh. It wanders between random points from NavSystem and picks a new
 * point when it gets near its target. When the player comes within escapeDistance, it runs away at
 * the escape speed.
 */
using UnityEngine;

public class PlantAI : MonoBehaviour {

	NavMeshAgent agent;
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
		agent = GetComponent<NavMeshAgent>();
		ns = FindObjectOfType<NavSystem>();
		player = GameObject.FindGameObjectWithTag("Player").transform;
		tform = transform;
	}
	void Start () {
		targetPosition = ns.GetRandomPoint();
	}
	void Update () {
		Debug.DrawLine(tform.position, targetPosition,Color.green);

		// A new target is picked within twice the stopping distance plus one unit, so a stopping
		// distance of 1 gives 3 units.
		if(Vector3.Distance(targetPosition,tform.position) <= agent.stoppingDistance + agent.stoppingDistance + 1)
		{targetPosition = ns.GetRandomPoint();}

		// Within escapeDistance of the player the plant heads away from it at esacpeSpeed.
		escape = Vector3.Distance(tform.position, player.position) < escapeDistance;
		// Mirrors the player's position through the plant, which gives a point as far beyond the
		// plant as the player is on the near side.
		escapePosition = tform.position + tform.position - player.position;
		agent.SetDestination(escape ? escapePosition : targetPosition);
		agent.speed = escape ? esacpeSpeed : normalSpeed;
	}
}
