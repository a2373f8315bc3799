using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what Unity keeps in scene and prefab files: just the objects and prefabs the
/// scripts look up, with blank placeholder sprites. World units: the screen spans x -1024…1024 and
/// y -576…576 (1920×1080 at MainCameraScript's size).
/// </summary>
public static class Scenes {

	// The name CardScript loads; the program starts in it.
	public const string Main = "Maxxmanic";

	public static void Register() {
		Player.scenes[Main] = BuildMain;
		Player.scenes["IntroCards"] = BuildCards;
		Player.prefabs["BadboonLeftPrefab"] = Prefab(Badboon);
		Player.prefabs["BadboonRightPrefab"] = Prefab(Badboon);
		Player.prefabs["fightPrefab"] = Prefab(() => Sprite(Make("fight", 0, 0), 400, 300).gameObject);
		Player.prefabs["badboonWinPrefab"] = Prefab(BadboonWin);
	}

	static void BuildMain() {
		Camera();

		GameObject back = Make("background script holder", 0, 0);
		backgroundscript b = back.AddComponent<backgroundscript>();
		back.AddComponent<AudioSource>().loop = true;
		b.tilePrefab = Prefab(() => Frames(Make("tile", 0, 0), 8, 1024, 400));
		b.midtileprefab = Prefab(() => Frames(Make("midtile", 0, 0), 8, 683, 300));

		GameObject maxx = Make("MaxxHolder", 0, 0);
		MaxxScript m = maxx.AddComponent<MaxxScript>();
		Sounds(maxx, 7);
		m.torsoRunRightPrefab = Pose("torsoRunRight");
		m.torsoPunchRightPrefab = Pose("torsoPunchRight");
		m.legsRunRightPrefab = Pose("legsRunRight");
		m.standingPrefab = Pose("standing");
		m.torsoRunLeftPrefab = Pose("torsoRunLeft");
		m.legsRunLeftPrefab = Pose("legsRunLeft");
		m.left2RightPrefab = Pose("left2Right");
		m.right2LeftPrefab = Pose("right2Left");
		m.torsoPunchLeftPrefab = Pose("torsoPunchLeft");
		m.torsoPunchRightHitPrefab = Pose("torsoPunchRightHit");
		m.torsoPunchLeftHitPrefab = Pose("torsoPunchLeftHit");
		m.koPrefab = Pose("ko");

		Make("BoardsAndAchievementsHolder", 0, 0).AddComponent<BoardsAndAchievements>();

		GameObject pause = Make("pausebutton", 900, 0);
		Sprite(pause, 120, 120).enabled = false;
		Box(pause, 120, 120);

		// The hero first runs right: the right button punches (Banana), the left one turns (Arrow).
		ArrowButton("LeftButton", -700, "Arrow");
		ArrowButton("RightButton", 700, "Banana");

		ScoreCanvas("score", 0, 0);
		ScoreCanvas("scoreShadow", 4, 548);
		ScoreCanvas("finalScore", 0, 0);
		ScoreCanvas("finalScoreShadow", 4, -480);

		// The menu rests at Settings.GetMenuY(), 344 on this screen; it starts off screen.
		GameObject menu = Make("MainMenu", 0, 1400);
		Sounds(menu, 2);
		Button("PlayButtonSprite", menu, -600, -150);
		Button("HardModeSprite", menu, -600, -350);
		Sprite(Make("HardModeLockedSprite", -600, -350, menu), 320, 140);
		Button("ServicesButtonSprite", menu, -600, -550);
		Button("CreditsButtonSprite", menu, -200, -550);
		Button("HelpButtonSprite", menu, -200, -350);
		Sprite(Make("gameovertext", 300, 0, menu), 800, 200);
		Sprite(Make("maxxtext", 300, 0, menu), 800, 200);
		menu.SetActive(false);

		GameObject services = Make("ServicesMenuSprite", 0, 344);
		Sprite(services, 500, 700);
		Button("LeaderboardNormalSprite", services, 600, -150);
		Button("LeaderboardHardSprite", services, 600, -350);
		Button("AchievementsSprite", services, 600, -550);
		services.SetActive(false);

		GameObject credits = Make("CreditsSprite", 0, 0);
		Sprite(credits, 1920, 1080);
		Box(Make("LeaveCreditsColliderHolder", 800, -450, credits), 200, 120);
		credits.SetActive(false);

		GameObject chip = Make("Chip", -1200, 0);
		Sprite(chip, 600, 300);
		foreach (string board in new[] { "EasyLevelBoard", "MediumLevelBoard", "HardLevelBoard", "ExtremeLevelBoard" })
			Sprite(Make(board, 0, 0, chip), 400, 100);
		chip.SetActive(false);

		ControllerScript c = Make("ControllerScriptHolder", 0, 0).AddComponent<ControllerScript>();
		c.MainMenu = menu;
		c.Chip = chip;
		c.ServicesMenuSprite = services;
		c.CreditsSprite = credits;

		// Active at start, so that its Start parks it off screen; it rests at y 400. Made after
		// ControllerScriptHolder, so that its Start sets the sliders from the save that
		// ControllerScript.Start reads.
		GameObject pauseMenu = Make("PauseMenuSprite", 0, 400);
		pauseMenu.AddComponent<PauseAndSettingsMenuScript>();
		Sounds(pauseMenu, 2);
		Sprite(pauseMenu, 1000, 700);
		Button("ResumeButtonObject", pauseMenu, 0, -100);
		Box(Make("FXColliderHolder", 0, -250, pauseMenu), 800, 60);
		Box(Make("MusicColliderHolder", 0, -400, pauseMenu), 800, 60);
		Sprite(Make("FXVolumeSliderSprite", 0, -250, pauseMenu), 40, 60);
		Sprite(Make("MusicVolumeSliderSprite", 0, -400, pauseMenu), 40, 60);
		c.PauseMenuSprite = pauseMenu;
	}

	static void BuildCards() {
		Camera();
		Sprite(Make("card", 0, 0), 1920, 1080);
		GameObject loading = Make("LoadingText", 0, -400);
		loading.AddComponent<Canvas>();
		Text text = loading.AddComponent<Text>();
		text.text = "Loading...";
		text.enabled = false;
		Make("CardScriptHolder", 0, 0).AddComponent<CardScript>();
	}

	static GameObject Badboon() {
		GameObject g = Make("badboon", 0, 0);
		g.AddComponent<badboon>();
		Sounds(g, 3);
		Sprite(g, 200, 200).enabled = false;
		// badboon waits for "dead", which follows "hit" a few frames on.
		RuntimeAnimatorController graph = Animate(g, "walk", "pounceTrigger", "pounce", "hitTrigger", "hit");
		graph.moveOn["hit"] = "dead";
		graph.frames = 10;
		return g;
	}

	static GameObject BadboonWin() {
		GameObject g = Make("badboonWin", 0, 0);
		g.AddComponent<badboonWinScript>();
		Sounds(g, 1);
		Sprite(g, 300, 300);
		Animate(g, "KO").events["KO"] = "soundEvent";
		return g;
	}

	static void Camera() {
		GameObject cam = Make("Main Camera", 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<MainCameraScript>();
	}

	static void ArrowButton(string name, float x, string start) {
		GameObject g = Make(name, x, -450);
		Sprite(g, 200, 200);
		Animate(g, start, "FlipToArrow", "Arrow", "FlipToBanana", "Banana", "bounce", "Banana");
	}

	static void ScoreCanvas(string name, float x, float y) {
		GameObject g = Make(name, x, y);
		g.AddComponent<Canvas>().enabled = false;
		Make("Text", 0, 0, g).AddComponent<Text>();
	}

	// A button of a menu: sprite and collider.
	static void Button(string name, GameObject menu, float x, float y) {
		GameObject g = Make(name, x, y, menu);
		Sprite(g, 320, 140);
		Box(g, 320, 140);
	}

	// One of the hero's poses: a frame for every frame MaxxScript sets.
	static GameObject Pose(string name) {
		return Prefab(() => Frames(Make(name, 0, 0), 30, 300, 300));
	}

	// At x, y in the world, or from its parent when it has one.
	static GameObject Make(string name, float x, float y, GameObject parent = null) {
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	// Builds a prefab: an object outside the scene, which Instantiate copies.
	static GameObject Prefab(Func<GameObject> build) {
		Player.buildingPrefab = true;
		GameObject g = build();
		Player.buildingPrefab = false;
		return g;
	}

	static SpriteRenderer Sprite(GameObject g, int w, int h) {
		SpriteRenderer r = g.AddComponent<SpriteRenderer>();
		r.sprite = Blank(w, h);
		return r;
	}

	static UnityEngine.Sprite Blank(int w, int h) {
		return UnityEngine.Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 1);
	}

	static GameObject Frames(GameObject g, int count, int w, int h) {
		Sprite(g, w, h);
		MultiFrame f = g.AddComponent<MultiFrame>();
		f.array = new UnityEngine.Sprite[count];
		for (int i = 0; i < count; i++)
			f.array[i] = Blank(w, h);
		return g;
	}

	static void Box(GameObject g, float w, float h) {
		g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
	}

	static void Sounds(GameObject g, int count) {
		for (int i = 0; i < count; i++)
			g.AddComponent<AudioSource>();
	}

	// An animator whose triggers lead to states, given as trigger, state pairs.
	static RuntimeAnimatorController Animate(GameObject g, string start, params string[] triggers) {
		RuntimeAnimatorController graph = new RuntimeAnimatorController { start = start };
		for (int i = 0; i < triggers.Length; i += 2)
			graph.triggers[triggers[i]] = triggers[i + 1];
		g.AddComponent<Animator>().runtimeAnimatorController = graph;
		return graph;
	}
}
