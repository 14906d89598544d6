/*
 * Fills the end panel from the result GameMenu holds, each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalInfo : MonoBehaviour {

	public GameObject nextLevelButton;
	public Text finalLabel;
	public Text scoresLabel;
	
	public string winMessage = "You won!";
	public string lostMessage = "You lose!";

	void OnEnable () {

		int scores = GameMenu.Instance.Scores;
		bool won = GameMenu.Instance.Won;
		nextLevelButton.SetActive(!GameMenu.Instance.IsLastLevel && LevelsInfo.HasLevels && won);
		finalLabel.text = won ? winMessage : lostMessage;

		scoresLabel.text = scores.ToString();
		// A negative score, such as the -1 default of GameMenu.OnEnd, hides the whole score row.
		if (scores < 0)
			scoresLabel.transform.parent.gameObject.SetActive(false);
		else
			scoresLabel.transform.parent.gameObject.SetActive(true);
			
	}
}
