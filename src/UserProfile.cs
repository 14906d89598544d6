/*
 * Stores the rating in PlayerPrefs under "rating", defaulting to 0 and saved on each set.
 */
using UnityEngine;

public class UserProfile {

	public static bool RewardedVideoShowed;

	public int rating {
		get { return PlayerPrefs.GetInt("rating", 0); }
		set {
			PlayerPrefs.SetInt("rating", value);
			PlayerPrefs.Save();
		}
	}
}
