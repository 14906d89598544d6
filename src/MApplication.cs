/*
 * Keeps one instance across scene loads; later copies destroy their own component in Awake.
 */
using UnityEngine;

public class MApplication : MonoBehaviour {

	public static MApplication instance;

	public bool pause;
	public UserProfile profile = new UserProfile();

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(this);
		} else Destroy(this);
	}
}
