// Stand-in for the ad network: it shows no ad, prints a line for each, and reports every rewarded
// video as watched.
using UnityEngine;

public class AdsManager : MonoBehaviour {

	public static AdsManager Instance;

	public delegate void RewardedVideoDelegate();

	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad(this);
		} else Destroy(this);
	}

	public void ShowInterstitial () { Debug.Log("Interstitial ad"); }

	public void ShowRewardedVideo (RewardedVideoDelegate watched) {
		Debug.Log("Rewarded video ad");
		watched();
	}
}
