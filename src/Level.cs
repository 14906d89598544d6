/*
 * A level-select button. On Start it reads its lock state and stars from the data LevelsInfo
 * saved, and when unlocked a click loads its level through MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Level : MonoBehaviour
{
    /// <summary>
    /// SetupGrid sets this right after instantiating the button, before Start reads it.
    /// </summary>
    public int levelID;
    public bool unlocked;

    public Sprite unlockImage, lockImage;

    public bool useStars;
    public Image[] stars;
    public Sprite empty, fill;

    Text levelLabel;
    
	void Start ()
    {
        GetComponent<Button>().onClick.AddListener(() => {OnClick();});

        levelLabel = GetComponentInChildren<Text>();
        GetLevelInfo();
    }

    /// <summary>
    /// Level 1 always counts as unlocked. Later levels use their saved status, and only unlocked
    /// buttons show their number.
    /// </summary>
    void GetLevelInfo()
    {
        // Status
        if (levelID > 1)
            unlocked = LevelsInfo.GetStatus(levelID);
        else unlocked = true;
        levelLabel.text = levelID.ToString();
        levelLabel.enabled = unlocked;

        // Progress
        if (useStars && unlocked)
        {
            int progress = LevelsInfo.GetProgress(levelID);

            // Expects three star images. A progress of 2 fills stars 0 and 1 and leaves star 2
            // empty.
            for (int i = 0; i < 3; i++)
            {
                stars[i].sprite = i < progress ? fill : empty;
            }
        }
        else
            foreach (Image star in stars)
                star.enabled = false;

        // Button
        GetComponent<Image>().sprite = unlocked ? unlockImage : lockImage;
    }

    void OnClick()
    {
        if (unlocked)
            MainMenu.Instance.LoadLevel(levelID);
    }
}
