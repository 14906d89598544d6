/*
 * Runs the main menu as a set of panels switched by a State value. Start shows the init panel with
 * a notice. It stays there when the internet connection is missing or energy is empty, and
 * otherwise goes straight to the menu through BackButton. BackButton is the one back step shared
 * by Escape and the UI: it returns Init, Levels, Settings and Exit to Menu, and sends Menu to the
 * exit prompt. PlayButton goes through the tutorial, the level grid or straight to level 1, and
 * spends one energy whenever energy is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

    public static MainMenu Instance;

    public GameObject initPanel;
    public GameObject mainPanel;
    public GameObject settingsPanel;
    public GameObject levelsPanel;
    public GameObject exitPanel;
    public GameObject loadingPanel;
    public GameObject tutorialPanel;

    public bool tutorial;
    public bool requireInternet;
    public bool useEnergy;

    public Text notify;
    public GameObject confirmButton;
    public GameObject energyBar;
    
    public enum State
    {
        Init,
        Menu,
        Tutorial,
        Settings,
        Levels,
        Loading,
        Exit
    }

    public State state;

    void Awake ()
    {
        // Set without a duplicate check; Level buttons reach the menu through this field.
        Instance = this;

		Localization.setDictionary("xml/localisation");
		Localization.setLanguage("language");

    }

	// Use this for initialization
	void Start ()
    {
        Loading();
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackButton();
		}
		// The low-energy screen goes on once energy is there: refilled, or loaded by an Energy that
		// started after this menu.
		if(state == State.Init && !confirmButton.activeSelf && Energy.Instance.count > 0)
			Loading();
	}

    void Loading()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;
		Time.timeScale = 1;

        // Initial
        initPanel.SetActive(true);
        mainPanel.SetActive(false);
        settingsPanel.SetActive(false);
        levelsPanel.SetActive(false);
        exitPanel.SetActive(false);
        
        notify.text = "Loading...";
        confirmButton.SetActive(false);
        energyBar.SetActive(useEnergy);
        // Disabling Energy stops its Update, so its debug keys and refill check stop as well,
        // while its saved count stays readable.
        Energy.Instance.enabled = useEnergy;
        // The internet notice comes first and shows the confirm button. The low-energy notice
        // shows no button, which lets Update leave Init once the count rises.
        if (requireInternet && Application.internetReachability == NetworkReachability.NotReachable)
        { 
            notify.text = "For full functionality need internet connection.";
            confirmButton.SetActive(true);
        }
		else if(useEnergy && Energy.Instance.count <= 0)
		{
			notify.text = "Low energy. Please wait...";
			confirmButton.SetActive(false);
		}
        else BackButton();
    }
		   

    public void PlayButton()
    {
        // With a tutorial, the first press opens it. The next press, made from the tutorial, opens
        // the grid, or level 1 when levels are off. Without a tutorial, the grid opens or level 1
        // loads directly.
        if (tutorial && state != State.Tutorial)
        {
            tutorialPanel.SetActive(true);
            mainPanel.SetActive(false);
            state = State.Tutorial;
			if (AdsManager.Instance != null)
				AdsManager.Instance.ShowInterstitial();
        }
        else if (!tutorial && LevelsInfo.HasLevels)
        {
				state = State.Levels;
			if (AdsManager.Instance != null)
				AdsManager.Instance.ShowInterstitial();
                LevelsButton();
        }
        else if (LevelsInfo.HasLevels && state == State.Tutorial)
        {
            state = State.Levels;
            tutorialPanel.SetActive(false);
           
            LevelsButton();
        }
        else if(!LevelsInfo.HasLevels)
            LoadLevel(1);

            // Energy is spent on every press, including one that only opens the tutorial or the
            // grid.
            if(useEnergy && Energy.Instance!=null)
                Energy.Instance.ChangeEnergy(-1);
    }

    /// <summary>
    /// Level buttons call this too. The loading panel stays up while the scene changes.
    /// </summary>
    public void LoadLevel(int id)
    {
        state = State.Loading;
        loadingPanel.SetActive(true);
        mainPanel.SetActive(false);
        levelsPanel.SetActive(false);
        tutorialPanel.SetActive(false);

        LevelsInfo.LoadLevel(id);
        
    }

    public void LevelsButton()
    {
        mainPanel.SetActive(false);
        levelsPanel.SetActive(true);
        state = State.Levels;
		if (AdsManager.Instance != null)
			AdsManager.Instance.ShowInterstitial ();
    }

    public void SettingsButton()
    {
        mainPanel.SetActive(false);
        settingsPanel.SetActive(true);
        state = State.Settings;
    }

    public void ExitButton()
    {
        Application.Quit();
    }

    public void BackButton()
    {
        // Loading and Tutorial fall to the default case, so Escape does nothing in them.
        switch (state)
        {
            case State.Init:
                mainPanel.SetActive(true);
                initPanel.SetActive(false);
                state = State.Menu;
                break;
            case State.Menu:
				if (AdsManager.Instance != null)
					AdsManager.Instance.ShowInterstitial();
                mainPanel.SetActive(false);
                exitPanel.SetActive(true);
                state = State.Exit;
                break;
            case State.Levels:
                mainPanel.SetActive(true);
                levelsPanel.SetActive(false);
                state = State.Menu;
                break;
            case State.Settings:
                mainPanel.SetActive(true);
                settingsPanel.SetActive(false);
                state = State.Menu;
                break;
            case State.Exit:
				mainPanel.SetActive(true);
                exitPanel.SetActive(false);
                state = State.Menu;
                break;                
            default:
                break;
        }
    }


}
