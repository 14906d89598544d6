/*
 * Opens the set URL when a UI button calls OnClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenURL : MonoBehaviour {


	public string URL = "https://www.facebook.com/sampleapps";
	
	public void OnClick()
	{
		Application.OpenURL(URL);
	}
}
