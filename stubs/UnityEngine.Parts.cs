// Stand-in for UnityEngine's values, input, screen, sprites, text, sound, animation, assets and
// storage. No screen or audio device here: these keep state only. Not Unity: only the members the
// game's scripts call, and the fields the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right {
			get { return new Vector3(1, 0, 0); }
		}
		public static Vector3 up {
			get { return new Vector3(0, 1, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator *(Vector3 a, float f) {
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}
	}

	public struct Quaternion {
		public static Quaternion identity {
			get { return new Quaternion(); }
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		// In [0,1): 24 random bits, so the float never rounds up to 1.
		public static float value {
			get { return rng.Next(1 << 24) / (float)(1 << 24); }
		}

		public static int Range(int min, int max) {
			return max <= min ? min : rng.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Time {
		public static int frameCount;
		public static float time;
		public static float deltaTime = 1 / 60f;
	}

	public enum KeyCode { None, LeftArrow, RightArrow }

	/// <summary>
	/// The host sets the fields for each frame: the key that goes down, the mouse button and its
	/// position in pixels from the bottom left.
	/// </summary>
	public static class Input {
		public static KeyCode keyDown;
		public static bool mouseButton;
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) {
			return key == keyDown;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseButton;
		}
	}

	public static class Screen {
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Application {
		public static int targetFrameRate;

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) {
			Player.levelToLoad = name;
		}
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	/// <summary>
	/// Orthographic: the screen centre is the camera's position and the screen's height spans
	/// 2·orthographicSize world units.
	/// </summary>
	public sealed class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float scale = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * scale, c.y + (p.y - Screen.height / 2f) * scale, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			float scale = Screen.height / (2 * orthographicSize);
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * scale + Screen.width / 2f, (p.y - c.y) * scale + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Collider2D : Behaviour {
	}

	public sealed class BoxCollider2D : Collider2D {
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point) {
			foreach (Component c in Player.components) {
				if (c is BoxCollider2D box && Player.Running(box)) {
					Vector3 p = box.transform.position;
					if (Math.Abs(point.x - p.x - box.offset.x) <= box.size.x / 2 && Math.Abs(point.y - p.y - box.offset.y) <= box.size.y / 2)
						return box;
				}
			}
			return null;
		}
	}

	public sealed class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Takes the image's size from a PNG's header; false when the bytes are not a PNG.
		/// </summary>
		public bool LoadImage(byte[] data) {
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature))
				return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public sealed class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public sealed class SpriteRenderer : Behaviour {
		public Sprite sprite;
	}

	public sealed class Canvas : Behaviour {
	}

	/// <summary>
	/// Plays nothing: a looping source plays until stopped, another for the half second of its
	/// blank clip.
	/// </summary>
	public sealed class AudioSource : Behaviour {
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		int framesLeft;

		public bool isPlaying {
			get { return framesLeft > 0; }
		}

		public void Play() {
			framesLeft = loop ? int.MaxValue : 30;
		}

		public void Stop() {
			framesLeft = 0;
		}

		public void Pause() {
			framesLeft = 0;
		}

		internal void Step() {
			if (framesLeft > 0 && !loop)
				framesLeft--;
		}
	}

	/// <summary>
	/// The controller graph, scene data that the host hands to an Animator.
	/// </summary>
	public sealed class RuntimeAnimatorController {
		public string start;
		// trigger → the state it leads to
		public Dictionary<string, string> triggers = new Dictionary<string, string>();
		// state → the state it moves on to after `frames` frames
		public Dictionary<string, string> moveOn = new Dictionary<string, string>();
		public int frames;
		// state → the method its entry calls on the object's scripts (an animation event)
		public Dictionary<string, string> events = new Dictionary<string, string>();
	}

	public struct AnimatorStateInfo {
		public int shortNameHash;
	}

	public sealed class Animator : Behaviour {
		public RuntimeAnimatorController runtimeAnimatorController;
		string state;
		int frames;
		List<string> triggers;

		public static int StringToHash(string name) {
			int hash = 17;
			foreach (char c in name)
				hash = hash * 31 + c;
			return hash;
		}

		public string stateName {
			get { return state ?? runtimeAnimatorController.start; }
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) {
			return new AnimatorStateInfo { shortNameHash = StringToHash(stateName) };
		}

		public void SetTrigger(string name) {
			if (triggers == null)
				triggers = new List<string>();
			triggers.Add(name);
		}

		// Runs once a frame while enabled on an active object.
		internal void Step() {
			RuntimeAnimatorController graph = runtimeAnimatorController;
			if (state == null)
				Enter(graph.start);
			if (triggers != null) {
				foreach (string t in triggers)
					if (graph.triggers.TryGetValue(t, out string s))
						Enter(s);
				triggers.Clear();
			}
			if (graph.moveOn.TryGetValue(state, out string next) && ++frames >= graph.frames)
				Enter(next);
		}

		void Enter(string s) {
			state = s;
			frames = 0;
			if (runtimeAnimatorController.events.TryGetValue(s, out string method))
				foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
					Player.Call(m, method);
		}
	}

	public sealed class TextAsset : Object {
		public byte[] bytes;
	}

	public static class Resources {
		// The prefab the host registered under that name.
		public static Object Load(string name) {
			Player.prefabs.TryGetValue(name, out GameObject prefab);
			return prefab;
		}

		// A TextAsset reads Resources/<name>.bytes beside the program.
		public static Object Load(string name, Type type) {
			if (type != typeof(TextAsset))
				return Load(name);
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".bytes");
			return File.Exists(path) ? new TextAsset { bytes = File.ReadAllBytes(path) } : null;
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt beside the program, a key=value line each, so a save outlives the
	/// run.
	/// </summary>
	public static class PlayerPrefs {
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, string> Read() {
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file)) {
					int i = line.IndexOf('=');
					prefs[line.Substring(0, i)] = line.Substring(i + 1);
				}
			return prefs;
		}

		public static string GetString(string key) {
			return Read().TryGetValue(key, out string value) ? value : "";
		}

		public static void SetString(string key, string value) {
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class SystemInfo {
		// This machine's id, the same on every run.
		public static string deviceUniqueIdentifier {
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
	}
}

namespace UnityEngine.UI {

	public sealed class Text : Behaviour {
		public string text;
	}
}
