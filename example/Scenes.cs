// The game's scenes, built from its real classes and wired as the scenes would be: fields set,
// each button's click pointed at its public handler. Art is blank: sprites and clips are names.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Scenes {

	/// <summary>
	/// Menu gets scene index 0, which Host loads first. Level1 to Level3 get indices 1 to 3, and
	/// the same Level method builds all three.
	/// </summary>
	public static void Register () {
		Engine.AddScene("Menu", Menu);
		for (int i = 1; i <= 3; i++) Engine.AddScene("Level" + i, Level);
	}

	static GameObject Obj (string name, GameObject parent = null, bool active = true) {
		var go = new GameObject(name);
		// With worldPositionStays false the child keeps a zero local position, so it sits at its
		// parent's position.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		// Objects built inactive are skipped by Scene searches and by Load's wake until
		// SetActive(true) wakes them.
		go.SetActive(active);
		return go;
	}

	static Text Label (string name, GameObject parent) {
		var label = Obj(name, parent).AddComponent<Text>();
		label.text = "";
		return label;
	}

	static GameObject Button (string name, GameObject parent, Action click = null) {
		var go = Obj(name, parent);
		var button = go.AddComponent<Button>();
		// A null click leaves the button with no listener, as for Site, which is wired after its
		// OpenURL is added.
		if (click != null) button.onClick.AddListener(click);
		return go;
	}

	static Sprite Sprite (string name) { return new Sprite { name = name }; }

	static void Menu () {
		// MApplication's Awake keeps the first instance through later loads. On any copy made when
		// Menu is built again, it destroys its own component.
		var app = Obj("Application");
		app.AddComponent<MApplication>();
		app.AddComponent<AdsManager>();
		app.AddComponent<AppUsers>();
		var energy = app.AddComponent<Energy>();

		var canvas = Obj("Canvas");
		var menu = canvas.AddComponent<MainMenu>();
		// The chained assignment sets all three flags true.
		menu.tutorial = menu.requireInternet = menu.useEnergy = true;
		menu.initPanel = Obj("InitPanel", canvas);
		menu.notify = Label("Notify", menu.initPanel);
		menu.confirmButton = Button("Confirm", menu.initPanel, menu.BackButton);
		// Only InitPanel, EnergyBar and the two orientation panels are built active; the other
		// panels start hidden.
		menu.mainPanel = Obj("MainPanel", canvas, false);
		Button("Play", menu.mainPanel, menu.PlayButton);
		Button("Levels", menu.mainPanel, menu.LevelsButton);
		Button("Settings", menu.mainPanel, menu.SettingsButton);
		Button("Exit", menu.mainPanel, menu.BackButton);
		menu.energyBar = Obj("EnergyBar", canvas);
		energy.label = Label("Energy", menu.energyBar);
		menu.tutorialPanel = Obj("TutorialPanel", canvas, false);
		Button("Play", menu.tutorialPanel, menu.PlayButton);

		menu.levelsPanel = Obj("LevelsPanel", canvas, false);
		Button("Back", menu.levelsPanel, menu.BackButton);
		var levels = canvas.AddComponent<LevelsInfo>();
		levels.hasLevels = levels.useStars = true;
		levels.levelsCount = 3;
		levels.container = Obj("Container", menu.levelsPanel);
		var prefab = Obj("Level");
		// The prefab is removed from roots before its parts are added, so Load never wakes it and
		// it gets no messages. Only its clones, woken by Instantiate, run.
		Engine.Prefab(prefab);
		prefab.AddComponent<Button>();
		prefab.AddComponent<Image>();
		// Instantiating this Level component returns the clone's Level, whose stars array is
		// remapped to the clone's Star images.
		levels.buttonPrefab = prefab.AddComponent<Level>();
		levels.buttonPrefab.unlockImage = Sprite("Unlocked");
		levels.buttonPrefab.lockImage = Sprite("Locked");
		levels.buttonPrefab.fill = Sprite("StarFill");
		levels.buttonPrefab.empty = Sprite("StarEmpty");
		Label("Number", prefab);
		levels.buttonPrefab.stars = new Image[3];
		for (int i = 0; i < 3; i++) levels.buttonPrefab.stars[i] = Obj("Star", prefab).AddComponent<Image>();

		menu.settingsPanel = Obj("SettingsPanel", canvas, false);
		Button("Back", menu.settingsPanel, menu.BackButton);
		var rate = Obj("Rate", menu.settingsPanel).AddComponent<RateButton>();
		rate.fill = Sprite("StarFill");
		rate.empty = Sprite("StarEmpty");
		rate.rateLabel = Label("RateLabel", rate.gameObject);
		rate.rateLabel.text = "Rate us:";
		rate.stars = new GameObject[5];
		// The five stars are buttons named Rate1 to Rate5, with no listener set here, each shown
		// with the empty sprite.
		for (int i = 0; i < 5; i++) rate.stars[i] = Button("Rate" + (i + 1), rate.gameObject);
		foreach (var star in rate.stars) star.AddComponent<Image>().sprite = rate.empty;
		var site = Button("Site", menu.settingsPanel);
		site.GetComponent<Button>().onClick.AddListener(site.AddComponent<OpenURL>().OnClick);

		menu.exitPanel = Obj("ExitPanel", canvas, false);
		Button("Yes", menu.exitPanel, menu.ExitButton);
		Button("No", menu.exitPanel, menu.BackButton);
		menu.loadingPanel = Obj("LoadingPanel", canvas, false);
		var orientation = canvas.AddComponent<OrientationAlignment>();
		orientation.horizontalPanel = Obj("HorizontalPanel", canvas);
		orientation.verticalPanel = Obj("VerticalPanel", canvas);
	}

	static void Level () {
		// The builder makes no difference between Level1 and Level3. Load sets
		// Application.loadedLevelName to the scene's name.
		var canvas = Obj("Canvas");
		var menu = canvas.AddComponent<GameMenu>();
		menu.debug = true;
		menu.addReplaysAmount = 1;
		menu.gamePanel = Obj("GamePanel", canvas, false);
		Button("Pause", menu.gamePanel, menu.OnPause);
		menu.pausePanel = Obj("PausePanel", canvas, false);
		Button("Resume", menu.pausePanel, menu.OnBack);
		Button("Restart", menu.pausePanel, menu.OnRestart);
		Button("Menu", menu.pausePanel, menu.OnMenu);
		menu.endPanel = Obj("EndPanel", canvas, false);
		var info = menu.endPanel.AddComponent<FinalInfo>();
		info.finalLabel = Label("Result", menu.endPanel);
		info.scoresLabel = Label("Score", Obj("ScoreBlock", menu.endPanel));
		Button("Restart", menu.endPanel, menu.OnRestart);
		info.nextLevelButton = Button("Next", menu.endPanel, menu.OnNextLevel);
		Button("Menu", menu.endPanel, menu.OnMenu);
		menu.userPanel = Obj("UserPanel", canvas, false);
		menu.loadingPanel = Obj("LoadingPanel", canvas, false);
		menu.replayRequestPanel = Obj("ReplayRequestPanel", canvas, false);
		menu.FacebookLoginButton = Button("Facebook", menu.replayRequestPanel, menu.FBButton_OnClick);
		menu.RewardedVideoButton = Button("Video", menu.replayRequestPanel, menu.RVButton_OnClick);
		menu.replayDonePanel = Obj("ReplayDonePanel", canvas, false);
		Button("Continue", menu.replayDonePanel, menu.OnBack);

		var manager = Obj("GameManager");
		manager.AddComponent<AudioSource>();
		// healthLabel lives under UserPanel, which starts inactive.
		manager.AddComponent<GameManager>().healthLabel = Label("Health", menu.userPanel);
		var sound = Obj("SoundManager");
		sound.AddComponent<AudioSource>();
		var sounds = sound.AddComponent<SoundManager>();
		sounds.EatSmth = new[] { new AudioClip { name = "Eat" } };
		sounds.win = new AudioClip { name = "Win" };

		var player = Obj("Player");
		// Tags are what FindGameObjectWithTag matches, and Camera.main finds the camera through
		// the MainCamera tag.
		player.tag = "Player";
		player.AddComponent<PlayerMovement>();
		player.AddComponent<Rigidbody>();
		player.AddComponent<Animator>();
		var mouth = Obj("Mouth", player);
		mouth.tag = "Feed";
		// Plants keep the default radius 0.5, so Mouth and a plant touch when their centres are
		// within 1.5 units.
		mouth.AddComponent<Collider>().radius = 1;
		var camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var follow = camera.AddComponent<FollowTarget>();
		follow.target = player.transform;
		// Both offset and the camera's start position become (0, 10, 0). FollowTarget's LateUpdate
		// then keeps the camera 10 units above the player.
		follow.offset = camera.transform.position = new Vector3(0, 10, 0);
		var background = Obj("Background");
		background.AddComponent<Renderer>();
		background.AddComponent<ParalaxBackground>().pSpeed = 0.01f;

		Obj("NavSystem").AddComponent<NavSystem>();
		var plant = Obj("Plant");
		// Like the level-button prefab, the plant is kept out of the scene and copied by
		// EnemySpawn.
		Engine.Prefab(plant);
		plant.AddComponent<Plant>();
		var ai = plant.AddComponent<PlantAI>();
		ai.normalSpeed = 2;
		ai.esacpeSpeed = 5;
		plant.AddComponent<NavMeshAgent>();
		plant.AddComponent<Collider>();
		Obj("EnemySpawn").AddComponent<EnemySpawn>().plant = plant;
	}
}
