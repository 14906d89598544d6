// Stand-in for the Facebook sign-in: it asks no one, registers the user at once and calls back.
using UnityEngine;

public class AppUsers : MonoBehaviour {

	public static AppUsers Instance;
	public static bool IsRegistered;

	public delegate void Delegate();

	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad(this);
		} else Destroy(this);
	}

	public void LoginFBAndRegisterUser (Delegate registered) {
		Debug.Log("Facebook login");
		IsRegistered = true;
		registered();
	}
}
