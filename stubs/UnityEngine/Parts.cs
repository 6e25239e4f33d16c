// Stand-in for Unity's engine parts, its renderer and the phone: screen, input, storage, assets, GUI, sound, physics, camera and web.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	public static class Screen {
		public static int width = 480, height = 800;
	}

	public static class Time {
		public static float time, deltaTime = 1 / 30f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum KeyCode { Space, Escape, Backspace }

	public struct Touch {
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input {
		internal static Touch? touch;
		internal static KeyCode? key;
		internal static string typed;
		public static int touchCount => touch == null ? 0 : 1;
		public static Touch GetTouch(int i) => touch.Value;
		public static bool GetKey(KeyCode k) => key == k;
		public static bool GetKeyDown(KeyCode k) => key == k;
	}

	public static class Application {
		internal static string next;
		public static void LoadLevel(string n) => next = n;
		public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
	}

	// the phone's storage: a file of "key<TAB>value" lines, named by the setting PREFS
	public static class PlayerPrefs {
		internal static string file;
		static Dictionary<string, string> d;

		internal static void Load(string f) {
			file = f;
			d = File.Exists(f) ? File.ReadLines(f).Select(l => l.Split('\t', 2)).ToDictionary(a => a[0], a => a[1]) : new();
		}

		public static string GetString(string k) => d.GetValueOrDefault(k, "");
		public static int GetInt(string k) => int.TryParse(GetString(k), out var i) ? i : 0;
		public static void SetInt(string k, int v) => SetString(k, v.ToString());

		public static void SetString(string k, string v) {
			d[k] = v;
			File.WriteAllLines(file, d.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class SystemInfo {
		// one phone to one storage file
		public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(PlayerPrefs.file))))[..16];
	}

	public static class Resources {
		// the placeholders in Assets/Resources/ beside the program: .png textures, .wav sounds, fonts
		public static Object Load(string n) {
			var f = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets/Resources"), n + ".*");
			if (f.Length == 0) return null;
			Object o = f[0].EndsWith(".png") ? new Texture2D() : f[0].EndsWith(".wav") ? new AudioClip() : new Font();
			o.name = n;
			return o;
		}
	}

	public class Texture2D : Object { }
	public class AudioClip : Object { }
	public class Font : Object { }

	public class Material : Object {
		public Texture2D mainTexture;
	}

	public class Renderer : Component {
		public Material material = new();
	}

	public class GUIText : Behaviour {
		public string text = "";
		public Font font;
		public Material material;
	}

	public class GUITexture : Behaviour {
		public Texture2D texture;
		public Rect pixelInset;

		// its place on screen: the position as a fraction of the screen, plus pixelInset
		internal Rect place => new(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		public bool HitTest(Vector2 p) => place.Contains(p.x, p.y);
	}

	public class AudioSource : Component {
		internal bool playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) => Console.WriteLine("sound " + c.name);
	}

	public class CharacterController : Component {
		// the ground is y = 0
		public void Move(Vector3 v) {
			var p = transform.position + v;
			p.y = Math.Max(p.y, 0);
			transform.position = p;
		}
	}

	public class Rigidbody : Component {
		internal Vector3 velocity;
		// as one physics step of 0.02 s on a body of mass 1
		public void AddForce(Vector3 f) => velocity += f * 0.02f;
	}

	// a box of its size around its object's position
	public class Collider : Component {
		public Vector3 size = new(1, 1, 1);

		internal bool Meets(Vector3 at, Vector3 s) {
			for (int i = 0; i < 3; i++) if (Math.Abs(at[i] - transform.position[i]) * 2 >= s[i] + size[i]) return false;
			return true;
		}
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		public static bool Raycast(Ray r, out RaycastHit hit, float distance) {
			hit = default;
			foreach (var c in Engine.Each<Collider>()) {
				float near = 0, far = distance;
				for (int i = 0; i < 3; i++) {
					float a = (c.transform.position[i] - c.size[i] / 2 - r.origin[i]) / r.direction[i], b = (c.transform.position[i] + c.size[i] / 2 - r.origin[i]) / r.direction[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far) {
					hit.collider = c;
					distance = near;
				}
			}
			return hit.collider != null;
		}
	}

	public class Camera : Component {
		const float tan = 0.57735f; // of half the 60 degree view

		public static Camera main => Engine.Each<Camera>().FirstOrDefault();

		public Ray ScreenPointToRay(Vector2 p) {
			var d = new Vector3((p.x * 2 / Screen.width - 1) * tan * Screen.width / Screen.height, (p.y * 2 / Screen.height - 1) * tan, 1);
			return new Ray { origin = transform.position, direction = transform.TransformDirection(d * (1 / Vector3.Distance(d, default))) };
		}

		// where a point shows on screen, or null when out of view
		internal Vector2? Shows(Vector3 w) {
			var d = transform.Turn(w - transform.position, -1);
			var p = new Vector2((d.x / d.z / tan * Screen.height / Screen.width + 1) * Screen.width / 2, (d.y / d.z / tan + 1) * Screen.height / 2);
			return d.z > 0 && new Rect(0, 0, Screen.width, Screen.height).Contains(p.x, p.y) ? p : null;
		}
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyle {
		public Font font;
		public TextAnchor alignment;
	}

	public class GUISkin {
		public GUIStyle[] customStyles = { new() };
		public GUIStyle textField = new(), label = new();
	}

	// GUI rectangles run from the top of the screen; what each call shows is kept for the frame
	public static class GUI {
		public static GUISkin skin = new();
		internal static List<string> shown = new();

		static void Show(string what, Rect r) => shown.Add($"{what} at ({r.x + r.width / 2:0}, {Screen.height - r.y - r.height / 2:0})");
		public static void Label(Rect r, string t) => Show("label " + t, r);

		public static string TextField(Rect r, string t, int maxLength) {
			t = Input.typed ?? t;
			t = t[..Math.Min(t.Length, maxLength)];
			Show("field " + t, r);
			return t;
		}

		// true when a touch ends inside it
		public static bool Button(Rect r, string t) {
			Show("button " + t, r);
			return Input.touch is { phase: TouchPhase.Ended } u && r.Contains(u.position.x, Screen.height - u.position.y);
		}
	}

	public static class Debug {
		public static void Log(object m) => Console.WriteLine("log " + m);
	}

	// a real HTTP GET (through the proxy that http_proxy names), done when a coroutine waits on it
	public class WWW {
		public string text = "", error;
		string url;
		public WWW(string url) { this.url = url; }

		internal void Get() {
			try {
				text = new HttpClient().GetStringAsync(url).GetAwaiter().GetResult();
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
