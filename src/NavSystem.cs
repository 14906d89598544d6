using UnityEngine;

public class NavSystem : MonoBehaviour {

	// A point on the ground inside the square the player is kept in.
	public Vector3 GetRandomPoint () {
		return new Vector3(Random.Range(-100f, 100f), 0, Random.Range(-100f, 100f));
	}
}
