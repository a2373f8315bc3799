using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh run of the host's main scene, with no save, and drives it as the
/// host does. A script that throws during the frames fails the test.
/// </summary>
public abstract class GameTest {
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	protected static readonly string Prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
	protected StringWriter output = new StringWriter();
	StringWriter errors = new StringWriter();

	protected GameTest() {
		File.Delete(Prefs);
		Console.SetOut(output);
		Console.SetError(errors);
		Scenes.Register();
		Restart();
	}

	// The next use of Settings reads the save again.
	protected static void NewSettings() {
		typeof(Settings).GetField("instance", Any).SetValue(null, null);
	}

	// As a restart of the program: nothing kept but the save.
	protected void Restart() {
		NewSettings();
		foreach (FieldInfo f in typeof(Social).GetFields(Any)) {
			(f.GetValue(null) as IList)?.Clear();
			(f.GetValue(null) as IDictionary)?.Clear();
		}
		Social.localUser.GetType().GetProperty("authenticated").SetValue(Social.localUser, false);
		Player.Start(Scenes.Main);
		Wait(30);
	}

	protected void Wait(int frames) {
		Program.Wait(frames);
		NoErrors();
	}

	void NoErrors() {
		Assert.Equal("", errors.ToString());
	}

	protected void WaitUntil(Func<bool> done, int frames = 3000) {
		for (int i = 0; i < frames && !done(); i++)
			Wait(1);
		Assert.True(done());
	}

	protected void Tap(string name) {
		Vector3 p = Find(name).transform.position;
		TapAt(p.x, p.y);
	}

	// A tap at a point of the world, given in world units.
	protected void TapAt(float x, float y) {
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		Program.Tap((int)Math.Round(p.x), (int)Math.Round(p.y));
		NoErrors();
	}

	protected static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	protected static bool Shown(string name) {
		return Find(name).GetComponent<SpriteRenderer>().enabled;
	}

	protected static string Text(string name) {
		return Find(name).GetComponentInChildren<UnityEngine.UI.Text>().text;
	}

	protected static object Get(object o, string field) {
		return o.GetType().GetField(field, Any).GetValue(o);
	}

	protected static void Set(object o, string field, object value) {
		o.GetType().GetField(field, Any).SetValue(o, value);
	}

	protected static object Call(object o, string method, params object[] args) {
		return o.GetType().GetMethod(method, Any).Invoke(o, args);
	}

	protected static GameController Game {
		get { return Find("ControllerScriptHolder").GetComponent<GameController>(); }
	}

	protected static MaxxScript Maxx {
		get { return Find("MaxxHolder").GetComponent<MaxxScript>(); }
	}

	protected static BoardsAndAchievements Boards {
		get { return Find("BoardsAndAchievementsHolder").GetComponent<BoardsAndAchievements>(); }
	}

	protected static string GameState {
		get { return Get(Game, "currentState").ToString(); }
	}

	protected static badboon[] Badboons {
		get { return UnityEngine.Object.FindObjectsOfType(typeof(badboon)).Cast<badboon>().ToArray(); }
	}

	protected static string[] Reported() {
		IAchievement[] reported = null;
		Social.LoadAchievements(a => reported = a);
		return reported.Select(a => a.id).ToArray();
	}

	// From the menu: Play (or the hard button), then wait until the card has crossed.
	protected void StartGame(string button = "PlayButtonSprite") {
		Tap(button);
		WaitUntil(() => Game != null && GameState == "Playing");
	}

	// Caught and back at the menu, slid in.
	protected void WaitForMenu() {
		WaitUntil(() => Find("ControllerScriptHolder").GetComponent<MainMenuController>() != null);
		Wait(25);
	}

	// Punches each enemy that pounces, turning to it first, until done.
	protected void Play(Func<bool> done) {
		for (int i = 0; i < 20000 && !done(); i++) {
			badboon b = Badboons.FirstOrDefault(e => e.GetComponent<Animator>().stateName == "pounce");
			if (b != null)
				Program.Key(b.transform.position.x > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
			else
				Wait(1);
		}
		Assert.True(done());
	}
}
