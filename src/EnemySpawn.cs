/*
 * Instantiates the plant prefab at a random NavSystem point once per frame until foodCount reaches
 * maxFood.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour {

	public GameObject plant;
	public int maxFood = 10;
	public int foodCount;
	NavSystem ns;

	void Start () {
		ns = FindObjectOfType<NavSystem>();
	}

	void Update () {
		if (foodCount < maxFood)
		{
			Instantiate(plant).transform.position = ns.GetRandomPoint();
			foodCount++;
		}
	}
}
