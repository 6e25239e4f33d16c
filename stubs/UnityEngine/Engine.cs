// Stand-in for Unity's engine, renderer and phone, plus the start's input lines and the screen, as the scripts call them.
using System.Collections;
using System.Net;
using System.Reflection;

namespace UnityEngine;

public static class Engine {
	public static Dictionary<string, Action> levels = new();
	public static bool quit;
	internal static List<GameObject> objects = new();
	internal static List<IEnumerator> routines = new();
	internal static List<(GameObject g, float t)> dying = new();
	static string scene;

	internal static List<T> Each<T>() => objects.SelectMany(g => g.comps.OfType<T>()).ToList();

	public static void Start(string first, int width, int height) {
		(Screen.width, Screen.height, quit) = (width, height, false);
		PlayerPrefs.Load(Environment.GetEnvironmentVariable("PREFS") ?? "prefs.txt");
		Load(first);
		Frames(2); // a first scene that loads another shows that one's first frame
		Console.Write(Show());
	}

	static void Load(string n) {
		Console.WriteLine("load " + n);
		objects.Clear();
		routines.Clear();
		dying.Clear();
		GUI.shown.Clear();
		scene = n;
		levels[n]();
	}

	static void Frames(int n) {
		for (; n > 0; n--) {
			Time.time += Time.deltaTime;
			var scripts = Each<MonoBehaviour>();
			foreach (var m in scripts.Where(m => !m.started).ToList()) {
				m.started = true;
				m.Call("Start");
			}
			// Update, and OnGUI further down, run on every script whether it is enabled or not,
			// unlike Unity, which skips disabled behaviours.
			foreach (var m in scripts) m.Call("Update");
			foreach (var b in Each<Rigidbody>()) {
				var was = b.transform.position;
				var box = b.gameObject.GetComponent<Collider>();
				b.velocity += Vector3.down * 9.81f * Time.deltaTime;
				b.transform.position = was + b.velocity * Time.deltaTime;
				// OnCollisionEnter goes only to the falling body's components, unlike Unity, which
				// also sends it to the object that was hit.
				foreach (var c in Each<Collider>().Where(c => c != box && c.Meets(b.transform.position, box.size) && !c.Meets(was, box.size)))
					foreach (var m in b.gameObject.comps) m.Call("OnCollisionEnter", new Collision { gameObject = c.gameObject });
			}
			foreach (var r in routines.ToList()) {
				(r.Current as WWW)?.Get();
				if (!r.MoveNext()) routines.Remove(r);
			}
			GUI.shown.Clear();
			foreach (var m in scripts) m.Call("OnGUI");
			foreach (var d in dying.Where(d => d.t <= Time.time).ToList()) {
				objects.Remove(d.g);
				dying.Remove(d);
			}
			(Input.key, Input.typed) = (null, null);
			if (Application.next is string level) {
				Application.next = null;
				Load(level);
			}
		}
	}

	static void Drag(Vector2 a, Vector2 b, int n) {
		var last = a;
		for (int k = 0; k <= n; k++) {
			var p = new Vector2(a.x + (b.x - a.x) * k / n, a.y + (b.y - a.y) * k / n);
			Input.touch = new Touch { position = p, deltaPosition = p - last, phase = k == 0 ? TouchPhase.Began : k == n ? TouchPhase.Ended : TouchPhase.Moved };
			last = p;
			Frames(1);
		}
		Input.touch = null;
	}

	public static void Run(string line) {
		var w = line.Split(' ');
		float F(int i) => float.Parse(w[i]);
		switch (w[0]) {
			case "touch": Drag(new(F(1), F(2)), new(F(1), F(2)), 1); Frames(28); break; // a tap, then the rest of a second
			case "swipe": Drag(new(F(1), F(2)), new(F(3), F(4)), Math.Max(1, (int)MathF.Round(F(5) * 30))); break;
			case "key": Input.key = Enum.Parse<KeyCode>(w[1]); Frames(1); break;
			case "type": Input.typed = line[5..]; Frames(1); break;
			case "wait": Frames((int)MathF.Round(F(1) * 30)); break;
		}
		Console.Write(Show());
	}

	public static string Show() {
		var s = $"== {scene}\n";
		var cam = Camera.main;
		if (cam != null) s += $"camera {cam.transform.position} angles {cam.transform.eulerAngles}\n";
		foreach (var g in GUI.shown) s += g + "\n";
		foreach (var t in Each<GUIText>().Where(t => t.enabled)) s += $"text {t.gameObject.name} {t.font?.name}: {t.text}\n";
		foreach (var t in Each<GUITexture>().Where(t => t.enabled)) s += $"texture {t.gameObject.name} {t.texture?.name} at ({t.place.x + t.place.width / 2:0}, {t.place.y + t.place.height / 2:0}) size {t.place.width}\n";
		foreach (var c in Each<Collider>().Where(c => c.tag != "Untagged"))
			if (cam?.Shows(c.transform.position) is Vector2 p) s += $"{c.tag} {c.gameObject.name} {c.gameObject.GetComponent<Renderer>()?.material.mainTexture?.name} at ({p.x:0}, {p.y:0})\n";
		foreach (var a in Each<AudioSource>()) s += $"{a.gameObject.name} {(a.playing ? "plays" : "stopped")}\n";
		return s;
	}
}

public class Object {
	public string name;

	// the clone is placed before its Awake, with its own copy of each component
	public static Object Instantiate(Object o, Vector3 p, Quaternion r) {
		// Only a GameObject can be cloned here, and the rotation argument is ignored, unlike
		// Unity, which copies any Object and applies the rotation.
		var g = (GameObject)o;
		var c = new GameObject(g.name + "(Clone)") { tag = g.tag };
		c.transform.position = p;
		foreach (var k in g.comps) c.Add(k.Copy());
		return c;
	}

	/// <summary>
	/// Destroying a component throws here, because the cast needs a GameObject, unlike Unity, which
	/// removes just that component.
	/// </summary>
	public static void Destroy(Object o, float t = 0) => Engine.dying.Add(((GameObject)o, Time.time + t));
}

public class GameObject : Object {
	public string tag = "Untagged";
	public Transform transform;
	internal List<Component> comps = new();
	bool live;

	// a prefab (scene false) is kept out of the scene and gets no messages
	public GameObject(string n, bool scene = true) {
		(name, transform) = (n, new Transform { gameObject = this });
		if (live = scene) Engine.objects.Add(this);
	}

	public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

	internal Component Add(Component c) {
		c.gameObject = this;
		comps.Add(c);
		if (live) c.Call("Awake");
		return c;
	}

	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
	public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type);
	public GUIText guiText => GetComponent<GUIText>();
	public GUITexture guiTexture => GetComponent<GUITexture>();
	public AudioSource audio => GetComponent<AudioSource>();
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public static GameObject Find(string n) => Engine.objects.FirstOrDefault(g => g.name == n);
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public GUIText guiText => gameObject.guiText;
	public GUITexture guiTexture => gameObject.guiTexture;
	public AudioSource audio => gameObject.audio;
	public Component GetComponent(string type) => gameObject.GetComponent(type);
	internal Component Copy() => (Component)MemberwiseClone();
	// the scripts' messages are private: called by name
	internal void Call(string m, params object[] a) => GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, a);
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;
	public static void print(object m) => Debug.Log(m);

	public void StartCoroutine(IEnumerator e) {
		if (e.MoveNext()) Engine.routines.Add(e);
	}
}

public class Transform : Component {
	public Transform parent;
	Vector3 p, e; // relative to the parent, so that children follow it

	public Vector3 position {
		get => parent != null ? parent.position + parent.TransformDirection(p) : p;
		set => p = parent != null ? parent.Turn(value - parent.position, -1) : value;
	}

	// angles add up: exact for a yawing player and its pitching camera
	public Vector3 eulerAngles {
		get => parent != null ? parent.eulerAngles + e : e;
		set => e = parent != null ? value - parent.eulerAngles : value;
	}

	public void Rotate(Vector3 v) => e += v;
	public Vector3 TransformDirection(Vector3 v) => Turn(v, 1);

	// by the angles in Unity's order (z, x, y), or back with s = -1
	internal Vector3 Turn(Vector3 v, int s) {
		var a = eulerAngles * (s * MathF.PI / 180);
		foreach (var k in s > 0 ? "zxy" : "yxz") {
			float r = a[k - 'x'], c = MathF.Cos(r), n = MathF.Sin(r);
			v = k == 'x' ? new(v.x, v.y * c - v.z * n, v.y * n + v.z * c)
				: k == 'y' ? new(v.x * c + v.z * n, v.y, v.z * c - v.x * n)
				: new(v.x * c - v.y * n, v.x * n + v.y * c, v.z);
		}
		return v;
	}
}

public struct Vector3 {
	public float x, y, z;
	public static Vector3 down = new(0, -1, 0), forward = new(0, 0, 1), back = new(0, 0, -1);
	public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
	internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
	public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
	public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) => (this.x, this.y) = (x, y);
	public float magnitude => MathF.Sqrt(x * x + y * y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
}

public struct Quaternion { public static Quaternion identity; }

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float w, float h) => (this.x, this.y, width, height) = (x, y, w, h);
	internal bool Contains(float px, float py) => px >= x && px <= x + width && py >= y && py <= y + height;
}

public static class Mathf {
	public const float Rad2Deg = 180 / MathF.PI;
	public static float Pow(float a, float b) => MathF.Pow(a, b);
	public static float Atan(float a) => MathF.Atan(a);
}

public static class Screen {
	public static int width = 480, height = 800;
}

public static class Time {
	/// <summary>
	/// deltaTime is fixed at a thirtieth of a second, unlike Unity, where it is the measured length
	/// of the last frame.
	/// </summary>
	public static float time, deltaTime = 1 / 30f;
}

public enum TouchPhase { Began, Moved, Ended }
public enum KeyCode { Space, Escape, Backspace }
public enum TextAnchor { MiddleCenter }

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
	/// <summary>
	/// A key lasts one frame here, so GetKey answers as GetKeyDown does, unlike Unity, where GetKey
	/// stays true while the key is held.
	/// </summary>
	public static bool GetKeyDown(KeyCode k) => key == k;
}

public static class Application {
	internal static string next;
	public static void LoadLevel(string n) => next = n;
	public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
}

// the phone's storage: the file that the setting PREFS names
public static class PlayerPrefs {
	internal static string file;
	static Dictionary<string, string> d;

	internal static void Load(string f) {
		file = f;
		d = File.Exists(f) ? File.ReadLines(f).Select(l => l.Split('\t', 2)).ToDictionary(a => a[0], a => a[1]) : new();
	}

	public static string GetString(string k) => d.GetValueOrDefault(k, "");
	public static int GetInt(string k) => int.TryParse(GetString(k), out var i) ? i : 0;
	public static void SetInt(string k, int v) => SetString(k, v + "");

	public static void SetString(string k, string v) {
		d[k] = v;
		File.WriteAllLines(file, d.Select(p => p.Key + "\t" + p.Value));
	}
}

public static class SystemInfo { // one phone to one storage file
	public static string deviceUniqueIdentifier => Path.GetFullPath(PlayerPrefs.file).Aggregate(7L, (h, c) => h * 31 % 999999937 + c).ToString("x");
}

public static class Resources {
	public static Object Load(string n) {
		var f = Directory.GetFiles(AppContext.BaseDirectory + "Assets/Resources", n + ".*");
		// A name with no matching file throws here at f[0], unlike Unity, which returns null; any
		// file that is not png or wav becomes a Font.
		Object o = f[0].EndsWith("png") ? new Texture2D() : f[0].EndsWith("wav") ? new AudioClip() : new Font();
		o.name = n;
		return o;
	}
}

public class Texture2D : Object { }
public class AudioClip : Object { }
public class Font : Object { }
public class Material : Object { public Texture2D mainTexture; }
public class Renderer : Component { public Material material = new(); }

public class GUIText : Behaviour {
	public string text = "";
	public Font font;
	public Material material;
}

public class GUITexture : Behaviour {
	public Texture2D texture;
	public Rect pixelInset;
	internal Rect place => new(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
	public bool HitTest(Vector2 p) => place.Contains(p.x, p.y);
}

public class AudioSource : Component {
	internal bool playing;
	public void Play() => playing = true;
	public void Stop() => playing = false;
	/// <summary>
	/// No sound is played here; only the clip's name is printed, unlike Unity, which plays the clip
	/// at the point.
	/// </summary>
	public static void PlayClipAtPoint(AudioClip c, Vector3 p) => Console.WriteLine("sound " + c.name);
}

public class CharacterController : Component {
	public void Move(Vector3 v) {
		// The move passes through colliders and only keeps y at or above 0, unlike Unity, which
		// stops the move at colliders.
		var p = transform.position + v;
		p.y = Math.Max(p.y, 0);
		transform.position = p;
	}
}

public class Rigidbody : Component {
	internal Vector3 velocity;
	public void AddForce(Vector3 f) => velocity += f * 0.02f; // one step of 0.02 s, mass 1
}

public class Collider : Component { // a box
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

public struct Ray { public Vector3 origin, direction; }
public struct RaycastHit { public Collider collider; }

public static class Physics {
	public static bool Raycast(Ray r, out RaycastHit hit, float distance) {
		hit = default;
		foreach (var c in Engine.Each<Collider>()) {
			float near = 0, far = distance;
			var low = c.transform.position - c.size * 0.5f - r.origin;
			for (int i = 0; i < 3; i++) {
				float a = low[i] / r.direction[i], b = (low[i] + c.size[i]) / r.direction[i];
				(near, far) = (Math.Max(near, Math.Min(a, b)), Math.Min(far, Math.Max(a, b)));
			}
			if (near <= far) (hit.collider, distance) = (c, near);
		}
		return hit.collider != null;
	}
}

public class Camera : Component {
	const float tan = 0.57735f; // of 30 degrees: a 60 degree view
	/// <summary>
	/// The first Camera of any tag is taken, unlike Unity, which needs the MainCamera tag.
	/// </summary>
	public static Camera main => Engine.Each<Camera>().FirstOrDefault();

	public Ray ScreenPointToRay(Vector2 p) {
		var d = new Vector3((p.x * 2 / Screen.width - 1) * tan * Screen.width / Screen.height, (p.y * 2 / Screen.height - 1) * tan, 1);
		return new Ray { origin = transform.position, direction = transform.TransformDirection(d * (1 / Vector3.Distance(d, default))) };
	}

	internal Vector2? Shows(Vector3 w) {
		var d = transform.Turn(w - transform.position, -1);
		var p = new Vector2((d.x / d.z / tan * Screen.height / Screen.width + 1) * Screen.width / 2, (d.y / d.z / tan + 1) * Screen.height / 2);
		return d.z > 0 && new Rect(0, 0, Screen.width, Screen.height).Contains(p.x, p.y) ? p : null;
	}
}

public class GUIStyle { public Font font; public TextAnchor alignment; }

public class GUISkin {
	public GUIStyle[] customStyles = { new() };
	public GUIStyle textField = new(), label = new();
}

// rectangles run from the top; what each call shows is kept for the screen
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

	public static bool Button(Rect r, string t) {
		Show("button " + t, r);
		return Input.touch is { phase: TouchPhase.Ended } u && r.Contains(u.position.x, Screen.height - u.position.y);
	}
}

public static class Debug {
	public static void Log(object m) => Console.WriteLine("log " + m);
}

// an HTTP GET (through http_proxy where it is set), made when a coroutine waits on it
public class WWW {
	public string text = "", error;
	string url;
	public WWW(string url) => this.url = url;
	public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

	internal void Get() {
		try {
			text = new HttpClient().GetStringAsync(url).Result;
		} catch (Exception e) {
			error = e.InnerException.Message;
		}
	}
}
