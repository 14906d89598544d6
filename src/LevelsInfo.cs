/*
 * Keeps level settings in static fields so other scenes can read them, and fills those fields from
 * the inspector values on Start. It also builds the level-select grid unless a custom one is used.
 * Unlock status and star progress are saved in PlayerPrefs under keys made from the level number.
 * The current level is a stored number when all levels share one scene. Otherwise it is the digits
 * after the first five characters of the loaded scene name, so "Level7" gives 7.
 */
using UnityEngine;

public class LevelsInfo : MonoBehaviour
{
    public bool hasLevels;
	public bool onlyOneLvlsScene;
    public static bool HasLevels;

	public int levelsCount;
    public static int LevelsCount;       // Количество уровней

    public bool customLevelsGrid;
    public bool useStars;
    public static bool UseStars;

    /// <summary>
    /// Static fields stay set across scene loads, but other classes see their defaults until this
    /// Start has run.
    /// </summary>
    static bool OnlyOneLvlsScene = false;
    
    static int currentLevel;
    
    // Для заполнения grid"а
    public Level buttonPrefab;
    public GameObject container;

    void Start()
    {
        LevelsCount = levelsCount;
        HasLevels = hasLevels;
		// With one scene per level, scene 0 holds the menu, so 11 scenes allow at most 10 levels.
		if (!onlyOneLvlsScene && LevelsCount > Application.levelCount - 1)
        {
			Debug.LogError("ERROR: 'LevelsCount > Application.levelCount - 1'");
			LevelsCount = levelsCount = Application.levelCount - 1;
        }

		OnlyOneLvlsScene = onlyOneLvlsScene;
        UseStars = useStars;

        if (!customLevelsGrid)
        {        
            SetupGrid();
        }
    }
    void SetupGrid()
    {
        buttonPrefab.useStars = useStars;
		// Button IDs run from 1 to levelsCount, which matches the "Level" + number scene names
		// that LoadLevel uses.
		for (int i = 1; i <= levelsCount; i++)
        {
            Level button = Instantiate(buttonPrefab);
            button.transform.SetParent(container.transform, false);
            button.transform.localScale = Vector3.one;

            button.name = "level" + i.ToString();
            button.levelID = i;            
        }
    }

    static public bool GetStatus(int levelID)
    {
        string key = "levelStatus" + levelID.ToString();
        // Only the stored string "true" unlocks a level. A missing key or any other value reads as
        // locked.
        if (PlayerPrefs.GetString(key, "false") == "true")
            return true;
        else return false;
    }

    static public int GetProgress(int levelID)
    {
        string key = "levelProgress" + levelID.ToString();
        return PlayerPrefs.GetInt(key, 0);
 
    }

    static public void SetStatus(int levelID, bool unlocked)
    {
        string val = unlocked ? "true" : "false";
        PlayerPrefs.SetString("levelStatus" + levelID, val);
        PlayerPrefs.Save();
    }

    static public void SetProgress(int levelID, int progress)
    {
        PlayerPrefs.SetInt("levelProgress" + levelID.ToString(), progress);
        PlayerPrefs.Save();
    }

    static public int GetCurrentLevel()
    {
        if (OnlyOneLvlsScene)
        {
            return currentLevel;
        }
        else
        {
            int level;
            // If the part of the name after those five characters is not a number, TryParse leaves
            // level at 0.
            int.TryParse(Application.loadedLevelName.Substring(5), out level);
            return level;
        }
    }

    static public void LoadLevel(int level_index)
    {
        // Stored before loading, so that in single-scene mode GetCurrentLevel returns it after the
        // load.
        currentLevel = level_index;
        if (level_index == 0)
        {
            Application.LoadLevel(0);
        }
        else
        {
            
            if (OnlyOneLvlsScene)
            {
                Application.LoadLevel("Level1");
            }
            else
                Application.LoadLevel("Level" + level_index);
        }
    }


}
