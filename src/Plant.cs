/*
 * A food pickup. When a collider tagged Feed enters its trigger, it plays a random eating sound,
 * removes itself, lowers the spawner's food count and adds its Calories to the game's health.
 */
using UnityEngine;

public class Plant : MonoBehaviour {
	AudioSource _audioSource;
	public int Calories = 10;
	void Start(){
		_audioSource = SoundManager.Instance.GetComponent<AudioSource>();
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Feed")
		{
			_audioSource.PlayOneShot(SoundManager.Instance.EatSmth[Random.Range(0,SoundManager.Instance.EatSmth.Length)]);
			Destroy(gameObject);
			FindObjectOfType<EnemySpawn>().foodCount--;
			GameManager.Instance.health += Calories;
			GameManager.Instance.Food();
			GameManager.Instance.Live();
		}
	}
}
