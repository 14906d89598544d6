/*
 * Runs the in-game menu as a state machine, and ChangeState shows only the panels that belong to
 * the current State. OnEnd stores the result. A lost game with replays left, and either an
 * unwatched video or an unregistered user, freezes time and asks for a replay. Otherwise
 * WaitForEndGame waits endDelay seconds, shows the end panel and saves progress. A successful
 * video or login uses up one replay and raises OnReplaySuccess. Pause and the replay request save
 * Time.timeScale in tScale so that OnBack can restore it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameMenu : MonoBehaviour {

	/// <summary>
	/// Set in Awake with no duplicate check, so the GameMenu that wakes last is the one others
	/// reach.
	/// </summary>
	public static GameMenu Instance;

	public GameObject gamePanel;
	public GameObject pausePanel;
	public GameObject endPanel;
	public GameObject userPanel;
	public GameObject loadingPanel;
	public GameObject replayRequestPanel;
	public GameObject replayDonePanel;

	public GameObject FacebookLoginButton;
	public GameObject RewardedVideoButton;

	public Text finalLabel;

	int scores;
	int progress;
	bool won;

	/// <summary>
	/// Copied into replaysAmount on Start. Each successful video or login reward uses one replay.
	/// </summary>
	public int addReplaysAmount;
	int replaysAmount;


	public bool debug = false;

	public enum State
	{
		Normal,
		Pause,
		Complete,
		Loading,
		ReplayRequest,
		ReplayDone
	}
	public State state;

	public float endDelay = 3.0f;
	/// <summary>
	/// Holds the time scale from before a pause or replay request, so OnBack restores that speed
	/// and not a fixed 1.
	/// </summary>
	private float tScale = 1.0f;

	public delegate void ReplaySuccessDelegate();
	public event ReplaySuccessDelegate OnReplaySuccess;

	#region Properties
	public int Scores
	{
		get
		{
			return scores;
		}
	}

	public int Progress
	{
		get
		{
			return progress;
		}
	}

	public bool Won
	{
		get
		{
			return won;
		}
		private set
		{
			won = value;
		}
	}

	#endregion

	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start () {

        Time.timeScale = 1;
        ChangeState(State.Normal);

		// Replay settings
		replaysAmount = addReplaysAmount;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Reaction to a Backbutton pressing
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape goes back in Pause, pauses in Normal and opens the main menu in Complete. All
			// other states ignore it.
			switch (state)
			{
				case State.Pause : OnBack();
					break;
				case State.Normal : OnPause();
					break;
				case State.Complete : OnMenu();
					break;
			}
		}

		// Debug keys
		if (debug)
		{
			// F1 is a win with no score, so the score row is hidden. F2 is a win with 1000, F3 a
			// win with 10000 and progress 3, and F4 a loss.
			if (Input.GetKeyDown(KeyCode.F1))
				OnEnd(true);
			if (Input.GetKeyDown(KeyCode.F2))
				OnEnd(true, 1000);
			if (Input.GetKeyDown(KeyCode.F3))
				OnEnd(true, 10000, 3);
			if (Input.GetKeyDown(KeyCode.F4))	
				OnEnd(false);
		}
	}
		

   
    #region PublicMethods
	public bool IsLastLevel
	{
		get
		{			
			// Level numbers are 1-based, so this is true when the current level equals the
			// configured count.
			return LevelsInfo.GetCurrentLevel() == LevelsInfo.LevelsCount;
		}
	}

	public void OnPause()
	{
		// If the game ran at 0.5 before the pause, saving the scale here lets OnBack resume at
		// 0.5.
		tScale = Time.timeScale;
		Time.timeScale = 0;
		ChangeState(State.Pause);
		MApplication.instance.pause = true;
		if (AdsManager.Instance != null)
			AdsManager.Instance.ShowInterstitial ();
	}

	public void OnBack()
	{		
		Time.timeScale = tScale;
		ChangeState(State.Normal);
		MApplication.instance.pause = false;
	}

	public void OnRestart()
	{
        LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel());
    }

	public void OnNextLevel()
	{
        if (!IsLastLevel)
            LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel() + 1);
    }

	public void OnMenu()
	{
        LevelsInfo.LoadLevel(0);
        ChangeState(State.Loading);
    }

	/// <summary>
	/// By default scores is -1, which hides the score row, and progress is 0, which saves no stars.
	/// The guard only works once the delayed coroutine has set Complete.
	/// </summary>
	public void OnEnd(bool _won, int scores = -1, int progress = 0)
	{
		// Нельзя закончить дважды
		if (state == State.Complete) return;

		// Получены стартовые данные
		this.scores = scores;
		this.progress = progress;
		won = _won;

		// When a replay is offered, time freezes here and the end sequence does not start.
		if (replaysAmount > 0)
			if (!won)
				if (!UserProfile.RewardedVideoShowed || !AppUsers.IsRegistered)
				{
					ChangeState(State.ReplayRequest);
					tScale = Time.timeScale;
					Time.timeScale = 0;
					return;
				}
     
		StartCoroutine(WaitForEndGame(won));
	
    }

	public void FBButton_OnClick()
	{
		if (AppUsers.Instance != null)
		{		
			AppUsers.Instance.LoginFBAndRegisterUser(new AppUsers.Delegate(FBHandleReplaySuccess));
		}
	}

	public void RVButton_OnClick()
	{
		if (AdsManager.Instance != null)
		{
			AdsManager.Instance.ShowRewardedVideo(new AdsManager.RewardedVideoDelegate(ADHandleReplaySuccess));
		}
	}
	#endregion

	#region Private methods

	/// <summary>
	/// Marks the video as watched, so ChangeState hides the video button on later replay requests.
	/// The login handler does not set this flag; the registration status is checked instead.
	/// </summary>
	void ADHandleReplaySuccess()
	{
		ChangeState(State.ReplayDone);
		replaysAmount--;
		if (OnReplaySuccess != null)
			OnReplaySuccess.Invoke();

		UserProfile.RewardedVideoShowed = true;
	}

	void FBHandleReplaySuccess()
	{
		ChangeState(State.ReplayDone);
		replaysAmount--;
		if (OnReplaySuccess != null)
			OnReplaySuccess.Invoke();
	}

    /// <summary>
    /// Each panel's visibility depends only on the new state, so any earlier panel setup is
    /// overwritten.
    /// </summary>
    void ChangeState(State state)
    {
        this.state = state;

		// Смена панелей
        gamePanel.SetActive(state == State.Normal);
        pausePanel.SetActive(state == State.Pause);
        endPanel.SetActive(state == State.Complete);
		userPanel.SetActive(state == State.Normal);
		loadingPanel.SetActive(state == State.Loading);
		replayRequestPanel.SetActive(state == State.ReplayRequest);
		replayDonePanel.SetActive(state == State.ReplayDone);


		switch (state)
		{
			case State.Normal : 
				break;
			case State.Pause : 
				break;
			case State.Complete : 
				break;
			case State.Loading : 
				break;
			case State.ReplayDone : 
				break;
			case State.ReplayRequest : 
				// Delete Login button if user is logged in
				FacebookLoginButton.SetActive(!AppUsers.IsRegistered);

				// Delete Rewarded Video button if user watch it
				RewardedVideoButton.SetActive(!UserProfile.RewardedVideoShowed);

				// Show Interstitial
				if (AdsManager.Instance != null)
					AdsManager.Instance.ShowInterstitial();
				break;
		}
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay only runs out while Time.timeScale is above
    /// zero.
    /// </summary>
    IEnumerator WaitForEndGame(bool won)
    {
        yield return new WaitForSeconds(endDelay);

        ChangeState(State.Complete);
        Time.timeScale = 0;

		if (AdsManager.Instance != null)
			AdsManager.Instance.ShowInterstitial ();

        if (won)
        {
            // Progress is saved and the next level unlocked only on a win. A loss saves nothing.
            LevelsInfo.SetProgress(LevelsInfo.GetCurrentLevel(), progress);
            if (!IsLastLevel)
                LevelsInfo.SetStatus(LevelsInfo.GetCurrentLevel() + 1, true);
        }
    }

	#endregion
    
}
