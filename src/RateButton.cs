/*
 * A five-star rating control backed by the profile's rating. Each star button stores its number
 * and repaints the stars, and the fifth also opens the URL read from the AppURL text resource.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateButton : MonoBehaviour {


	public GameObject[] stars;
	public Text rateLabel;
	public Sprite fill;
	public Sprite empty;

	void Start () 
	{
		// Refresh runs first so that a saved rating shows before any click.
		Refresh ();
		Init ();
	}
	
	void Init()
	{
		stars[0].GetComponent<Button>().onClick.AddListener(() => 
		{ 
			MApplication.instance.profile.rating = 1;
			Refresh ();});
		stars[1].GetComponent<Button>().onClick.AddListener(() => 
		{ 
			MApplication.instance.profile.rating = 2;
			Refresh ();});
		stars[2].GetComponent<Button>().onClick.AddListener(() => { MApplication.instance.profile.rating = 3;
			Refresh ();});
		stars[3].GetComponent<Button>().onClick.AddListener(() => { MApplication.instance.profile.rating = 4;
			Refresh ();});
		stars[4].GetComponent<Button>().onClick.AddListener(() => { MApplication.instance.profile.rating = 5;
			Refresh ();
			var file = Resources.Load("AppURL") as TextAsset;
			Application.OpenURL(file.text);
		});
	}

	void Refresh()
	{
		// A rating of 0 leaves the sprites as the scene set them. A rating of 3 fills stars 0 to
		// 2.
		if (MApplication.instance.profile.rating > 0)
		{
			for (int i = 0; i < stars.Length; i ++)
			{
				stars[i].GetComponent<Image>().sprite = i < MApplication.instance.profile.rating ? fill : empty;
			}
		}
		if(MApplication.instance.profile.rating == 5)
			rateLabel.text = "Your Rating:";
	}
}
