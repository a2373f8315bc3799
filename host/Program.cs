using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes and prefabs, starts in the main scene and runs frames as the
/// typed commands on standard input ask (see README).
/// </summary>
public static class Program {

	public static void Main() {
		Scenes.Register();
		Player.Start(Scenes.Main);
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) {
		}
	}

	/// <summary>
	/// Carries out one command; false on quit.
	/// </summary>
	public static bool Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0]) {
		case "":
			break;
		case "tap":
			Tap(int.Parse(words[1]), int.Parse(words[2]));
			break;
		case "left":
			Key(KeyCode.LeftArrow);
			break;
		case "right":
			Key(KeyCode.RightArrow);
			break;
		case "wait":
			Wait(int.Parse(words[1]));
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("Commands: tap X Y, left, right, wait N, show, quit");
			break;
		}
		return true;
	}

	// The mouse button held for one frame at pixel x, y (origin bottom left), then released for one.
	public static void Tap(int x, int y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButton = true;
		Player.Frame();
		Input.mouseButton = false;
		Player.Frame();
	}

	// The arrow key goes down for one frame.
	public static void Key(KeyCode key) {
		Input.keyDown = key;
		Player.Frame();
		Input.keyDown = KeyCode.None;
	}

	public static void Wait(int frames) {
		for (int i = 0; i < frames; i++)
			Player.Frame();
	}

	/// <summary>
	/// A line for each active object that shows a sprite, a canvas or a collider: its name, its
	/// screen position in pixels, the sprite's size, an animator's state and a canvas's text; then
	/// a line for each playing sound.
	/// </summary>
	public static void Show() {
		foreach (GameObject g in Player.Objects()) {
			if (!g.activeInHierarchy)
				continue;
			SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			Canvas canvas = g.GetComponent<Canvas>();
			Collider2D collider = g.GetComponent<Collider2D>();
			bool showsSprite = sprite != null && sprite.enabled && sprite.sprite != null;
			if (!showsSprite && !(canvas != null && canvas.enabled) && !(collider != null && collider.enabled))
				continue;
			Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
			string line = g.name + " " + Math.Round(p.x) + " " + Math.Round(p.y);
			if (showsSprite)
				line += " sprite " + sprite.sprite.rect.width + "x" + sprite.sprite.rect.height;
			Animator animator = g.GetComponent<Animator>();
			if (animator != null)
				line += " [" + animator.stateName + "]";
			Text text = g.GetComponentInChildren<Text>();
			if (canvas != null && canvas.enabled && text != null && text.enabled)
				line += " \"" + text.text + "\"";
			Console.WriteLine(line);
		}
		foreach (GameObject g in Player.Objects())
			foreach (AudioSource s in g.GetComponents<AudioSource>())
				if (s.isPlaying)
					Console.WriteLine("playing " + g.name + " volume " + s.volume);
	}
}
