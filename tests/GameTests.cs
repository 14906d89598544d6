/*
 * Tests that play the game end to end by sending text commands (clicks, key presses, axis input,
 * touches, screen size, frame steps) to Host and inspecting the resulting scene through
 * Engine.roots, PlayerPrefs and static singletons. Console output is captured so that tests can
 * check for logged calls such as OpenURL, PlayOneShot and interstitial ads. The constructor clears
 * global state, and xUnit builds a new instance for each test, so no test sees another's prefs,
 * singletons or output. StartMenu and StartLevel give most tests a common starting point: the menu
 * after one frame, or level 1 running.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Each test plays the game through the example's scenes, frames and commands, with fresh
// PlayerPrefs and singletons.
public class GameTests {

	/// <summary>
	/// Receives everything written to Console during one test.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests () {
		// Redirect before anything runs so the first log lines of the scene are captured too.
		Console.SetOut(output);
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		// Singletons are static and would otherwise carry over from the previous test, for example
		// a GameMenu that already won or a replay already spent.
		Energy.Instance = null;
		MApplication.instance = null;
		AdsManager.Instance = null;
		AppUsers.Instance = null;
		AppUsers.IsRegistered = UserProfile.RewardedVideoShowed = false;
	}

	/// <summary>
	/// Commands run in the given order, so a click placed after a frame step sees the scene as that
	/// frame left it.
	/// </summary>
	static void Run (params string[] commands) {
		foreach (var command in commands) Host.Run(command);
	}

	static GameObject Find (string name) { return Host.Find(name); }

	static string Text (string name) { return Find(name).GetComponent<Text>().text; }

	static void StartMenu () {
		Host.Start();
		Run("frames 1");
	}

	/// <summary>
	/// Loading the level takes two frames after the click, so a single frame step is not enough.
	/// </summary>
	static void StartLevel () {
		StartMenu();
		Run("click Levels", "frames 1", "click level1", "frames 2");
	}

	/// <summary>
	/// Counts only top-level scene objects that carry a Plant component.
	/// </summary>
	static int Plants () { return Engine.roots.Count(go => go.GetComponent<Plant>() != null); }

	[Fact]
	public void MenuStartsOnTheMainPanel () {
		Host.Start();
		// Unity starts a scene's scripts in no fixed order: here the menu starts before Energy.
		var app = Find("Application");
		Engine.roots.Remove(app);
		Engine.roots.Add(app);
		Run("frames 1");
		Assert.NotNull(Find("MainPanel"));
		Assert.Null(Find("InitPanel"));
		Assert.Equal("Loading...", MainMenu.Instance.notify.text);
	}

	[Fact]
	public void OfflineStartWaitsForConfirm () {
		Host.Start();
		Run("offline", "frames 1");
		Assert.Equal("For full functionality need internet connection.", Text("Notify"));
		Run("click Confirm");
		Assert.NotNull(Find("MainPanel"));
	}

	[Fact]
	public void NoEnergyStartWaits () {
		PlayerPrefs.SetInt("energy", 0);
		// A launch time of now means no time has passed, so no energy is refilled and the menu has
		// to wait.
		PlayerPrefs.SetString("lastTimeLaunch", DateTime.Now.Ticks.ToString());
		StartMenu();
		Assert.Equal("Low energy. Please wait...", Text("Notify"));
		Assert.Null(Find("Confirm"));
		Assert.Null(Find("MainPanel"));
		// Half an hour later one energy is back, and the menu opens without a restart.
		PlayerPrefs.SetString("lastTimeLaunch", DateTime.Now.AddMinutes(-30).Ticks.ToString());
		Run("frames 1");
		Assert.Equal("1 / 30", Text("Energy"));
		Assert.NotNull(Find("MainPanel"));
	}

	[Fact]
	public void MenuNavigation () {
		StartMenu();
		Run("click Play");
		Assert.NotNull(Find("TutorialPanel"));
		Run("click Play");
		Assert.NotNull(Find("LevelsPanel"));
		Run("press Escape", "frames 1", "click Settings");
		Assert.NotNull(Find("SettingsPanel"));
		Run("click Back", "click Exit");
		Assert.NotNull(Find("ExitPanel"));
		// A scene without an ads manager opens the exit panel too.
		AdsManager.Instance = null;
		Run("click No", "press Escape", "frames 1");
		Assert.Null(Find("MainPanel"));
		Run("click Yes");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LevelListShowsProgressAndOpensOnlyOpenLevels () {
		// A progress of 2 fills two of the three stars, and level 2 stays locked because level 1
		// has not been won.
		PlayerPrefs.SetInt("levelProgress1", 2);
		StartMenu();
		Run("click Levels", "frames 1");
		Assert.Equal(new[] { "StarFill", "StarFill", "StarEmpty" }, Find("level1").GetComponent<Level>().stars.Select(star => star.sprite.name));
		Assert.Equal("Locked", Find("level2").GetComponent<Image>().sprite.name);
		Run("click level2", "frames 1");
		// Clicking a locked level leaves the Menu scene loaded.
		Assert.Equal("Menu", Application.loadedLevelName);
		Run("click level1", "frames 1");
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void EnergyRefillsFromTimeAwayAndIsSpent () {
		PlayerPrefs.SetInt("energy", 10);
		// From the asserts, 30 minutes away gives back one energy: 75 minutes gives 10 + 2 = 12,
		// and the remaining 15 minutes are stored as timeStock for the next launch.
		PlayerPrefs.SetString("lastTimeLaunch", DateTime.Now.AddMinutes(-75).Ticks.ToString());
		StartMenu();
		Assert.Equal("12 / 30", Text("Energy"));
		Assert.Equal(15, TimeSpan.FromTicks(long.Parse(PlayerPrefs.GetString("timeStock", ""))).TotalMinutes, 0);
		Run("click Play");
		// Starting play spends one energy, leaving 11.
		Assert.Equal(11, PlayerPrefs.GetInt("energy", 0));
		Run("hold W", "frames 1");
		Assert.Equal(12, Energy.Instance.count);
	}

	[Fact]
	public void RatingFillsStarsAndFiveOpensTheStore () {
		StartMenu();
		Run("click Settings", "frames 1", "click Rate3");
		Assert.Equal(3, PlayerPrefs.GetInt("rating", 0));
		// Picking 3 fills the first three of the five stars and leaves the other two empty.
		Assert.Equal(new[] { "StarFill", "StarFill", "StarFill", "StarEmpty", "StarEmpty" }, Enumerable.Range(1, 5).Select(i => Find("Rate" + i).GetComponent<Image>().sprite.name));
		Run("click Rate5");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", output.ToString());
		Assert.Equal("Your Rating:", Text("RateLabel"));
	}

	[Fact]
	public void OpenUrlButtonOpensItsUrl () {
		StartMenu();
		Run("click Settings", "click Site");
		Assert.Contains("OpenURL https://www.facebook.com/sampleapps", output.ToString());
	}

	[Fact]
	public void OrientationShowsThePanelThatFits () {
		StartMenu();
		Run("screen 600 800", "frames 1");
		Assert.NotNull(Find("VerticalPanel"));
		Assert.Null(Find("HorizontalPanel"));
	}

	[Fact]
	public void PlayerMovesTurnsAndStaysInside () {
		StartLevel();
		var player = PlayerMovement.Instance.transform;
		Run("axis 1 0", "frames 50");
		// The first frame moves before turning.
		Assert.Equal(9.6, player.position.x, 1);
		Assert.Equal(180, player.eulerAngles.y);
		Run("frames 1000");
		// 1000 more frames would go far past it, so 100 is where x stops.
		Assert.Equal(100, player.position.x);
		Run("axis 0 0", "touch 640 720", "frames 50");
		Assert.Equal(14.7, player.position.z, 1);
	}

	[Fact]
	public void PlantsRoamAndAreKeptUp () {
		StartLevel();
		Run("frames 10");
		Assert.Equal(10, Plants());
		var plant = Object.FindObjectOfType<Plant>().transform;
		var start = plant.position;
		Run("frames 10");
		// 10 frames move a roaming plant about 0.4, about 0.04 per frame.
		Assert.Equal(0.4, Vector3.Distance(start, plant.position), 2);
	}

	static void Feed () {
		var plant = Object.FindObjectOfType<Plant>().gameObject;
		// Putting the plant on the player makes it be eaten on the next frame, and the count
		// returning to 10 shows a replacement appears in that same frame.
		plant.transform.position = PlayerMovement.Instance.transform.position;
		Run("frames 1");
		Assert.DoesNotContain(plant, Engine.roots);
		Assert.Equal(10, Plants());
	}

	[Fact]
	public void EatingFeedsGrowsAndTheFifthGrowthWins () {
		StartLevel();
		Run("frames 10");
		Feed();
		Assert.Contains("PlayOneShot Eat", output.ToString());
		Assert.Equal("10", Text("Health"));
		// Health 20 before a meal makes it grow: Size rises to 1 and health goes back to 0.
		GameManager.Instance.health = 20;
		Feed();
		Assert.Equal(1, PlayerMovement.Instance.Size);
		Assert.Equal(0, GameManager.Instance.health);
		// From Size 4, the next growth is the fifth and wins the level.
		PlayerMovement.Instance.Size = 4;
		GameManager.Instance.health = 20;
		Feed();
		Assert.Contains("PlayOneShot Win", output.ToString());
		Assert.True(GameMenu.Instance.Won);
	}

	[Fact]
	public void BackgroundScrollsAgainstTheCamera () {
		StartLevel();
		Run("axis 1 0", "frames 50", "axis 0 0", "frames 1");
		float camera = Camera.main.transform.position.x;
		Assert.Equal(9.6, camera, 1);
		// The texture offset runs against the camera: at x = 9.6 it is 1 - 0.096 = 0.904.
		Assert.Equal(1 - 0.01f * camera, Object.FindObjectOfType<Renderer>().sharedMaterial.mainTextureOffset.x, 4);
	}

	[Fact]
	public void EscapePausesAndTheMenuRestartsOrLeaves () {
		StartLevel();
		// Drops output from the level start so the ad check below only sees what pausing writes.
		output.GetStringBuilder().Clear();
		Run("press Escape", "frames 1");
		Assert.NotNull(Find("PausePanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(MApplication.instance.pause);
		Assert.Contains("Interstitial ad", output.ToString());
		Run("press Escape", "frames 1");
		Assert.NotNull(Find("GamePanel"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(MApplication.instance.pause);
		var menu = GameMenu.Instance;
		Run("click Pause", "click Restart", "frames 1");
		// Restarting loads the scene again and makes a new GameMenu instance.
		Assert.NotSame(menu, GameMenu.Instance);
		Run("frames 1", "click Pause", "click Menu", "frames 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void WinShowsTheEndPanelAfterTheDelayAndUnlocksTheNextLevel () {
		StartLevel();
		// After a win, the end panel is still absent at 140 frames and present by 160.
		Run("press F2", "frames 140");
		Assert.Null(Find("EndPanel"));
		Run("frames 20");
		Assert.Equal("You won!", Text("Result"));
		Assert.Equal("1000", Text("Score"));
		// Winning level 1 unlocks level 2.
		Assert.True(LevelsInfo.GetStatus(2));
		Run("click Next", "frames 1");
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void LossOffersOneReplayByVideoOrFacebook () {
		StartLevel();
		bool replayed = false;
		GameMenu.Instance.OnReplaySuccess += () => replayed = true;
		Run("press F4", "frames 1");
		Assert.NotNull(Find("Facebook"));
		Assert.Equal(0, Time.timeScale);
		Run("click Video");
		Assert.True(replayed);
		// The video replay stays spent after a restart, so a second loss no longer offers Video,
		// only the other replay.
		Run("click Continue", "click Pause", "click Restart", "frames 2", "press F4", "frames 1");
		Assert.Null(Find("Video"));
		Run("click Facebook");
		Assert.NotNull(Find("ReplayDonePanel"));
	}

	[Fact]
	public void LossWithNoReplayLeftEndsTheLevel () {
		StartLevel();
		// The second loss in the same run has no replay left, so it goes straight to the end
		// panel.
		Run("press F4", "frames 1", "click Video", "click Continue", "press F4", "frames 160");
		Assert.Equal("You lose!", Text("Result"));
		// A loss hides both the score block and the Next button.
		Assert.Null(Find("ScoreBlock"));
		Assert.Null(Find("Next"));
	}

	[Fact]
	public void LevelCountIsCappedToTheLevelScenes () {
		Host.Start();
		// Asks for 5 levels, but only three level buttons appear.
		Object.FindObjectOfType<LevelsInfo>().levelsCount = 5;
		Run("frames 1", "click Levels");
		Assert.NotNull(Find("level3"));
		Assert.Null(Find("level4"));
	}

	[Fact]
	public void PlantFleesThePlayer () {
		StartLevel();
		Run("frames 1");
		var plant = Object.FindObjectOfType<Plant>().transform;
		plant.position = new Vector3(2, 0, 0);
		Run("frames 10");
		// Ten frames after being placed 2 away, the plant is about 3 away, so it moves off from
		// the player.
		Assert.Equal(3, Vector3.Distance(plant.position, PlayerMovement.Instance.transform.position), 1);
	}

	[Fact]
	public void WinStoresTheLevelsStars () {
		StartLevel();
		// F3 wins with all stars, and the stars are still shown after returning to the menu.
		Run("press F3", "frames 160", "click Menu", "frames 2", "click Levels", "frames 1");
		Assert.All(Find("level1").GetComponent<Level>().stars, star => Assert.Equal("StarFill", star.sprite.name));
		Assert.Equal("Unlocked", Find("level2").GetComponent<Image>().sprite.name);
	}
}
