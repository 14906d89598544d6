/*
 * Awake publishes the latest instance; it holds the eating clips and the win clip.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	public AudioClip[] EatSmth;
	public AudioClip win;

	void Awake () {
		Instance = this;
	}
}
