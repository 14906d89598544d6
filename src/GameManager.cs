/*
 * Awake publishes the latest instance as Instance. Food copies health into healthLabel, and Live
 * grows the player once health reaches growHealth.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public int health;
	// Health at which the creature grows.
	public int growHealth = 30;
	public Text healthLabel;
	public AudioSource _audioSource;

	void Awake () {
		Instance = this;
		_audioSource = GetComponent<AudioSource>();
	}

	public void Food () {
		healthLabel.text = health.ToString();
	}

	public void Live () {
		if (health >= growHealth)
			PlayerMovement.Instance.IncreaseSize();
	}
}
