// Stand-in for Unity's player: the scene, its frames (30 a second), the input lines typed to the start, and what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine {
	public static class Engine {
		// how each scene is built, by the name that LoadLevel takes
		public static Dictionary<string, Action> levels = new();
		public static bool quit;
		internal static List<GameObject> objects = new();
		internal static List<IEnumerator> routines = new();
		internal static List<(GameObject g, float t)> dying = new();
		static string scene;

		internal static List<T> Each<T>() => objects.SelectMany(g => g.comps.OfType<T>()).ToList();

		public static void Start(string first, int width, int height) {
			Screen.width = width;
			Screen.height = height;
			quit = false;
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
				foreach (var m in scripts) m.Call("Update");
				foreach (var b in Each<Rigidbody>()) {
					var was = b.transform.position;
					var box = b.GetComponent<Collider>();
					b.velocity += Vector3.down * 9.81f * Time.deltaTime;
					b.transform.position = was + b.velocity * Time.deltaTime;
					foreach (var c in Each<Collider>().Where(c => box != null && c != box && c.Meets(b.transform.position, box.size) && !c.Meets(was, box.size)))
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
				Input.key = null;
				Input.typed = null;
				if (Application.next is string level) {
					Application.next = null;
					Load(level);
				}
			}
		}

		// a touch from a to b over n frames after the one it begins in
		static void Drag(Vector2 a, Vector2 b, int n) {
			var last = a;
			for (int k = 0; k <= n; k++) {
				var p = new Vector2(a.x + (b.x - a.x) * k / n, a.y + (b.y - a.y) * k / n);
				Input.touch = new Touch { position = p, deltaPosition = p - last, phase = k == 0 ? TouchPhase.Began : k == n ? TouchPhase.Ended : (b - a).magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary };
				last = p;
				Frames(1);
			}
			Input.touch = null;
		}

		// one input line: touch X Y, swipe X1 Y1 X2 Y2 SECONDS, key NAME, type TEXT or wait SECONDS
		public static void Run(string line) {
			var w = line.Split(' ');
			float F(int i) => float.Parse(w[i]);
			switch (w[0]) {
				case "touch": Drag(new(F(1), F(2)), new(F(1), F(2)), 1); Frames(28); break;
				case "swipe": Drag(new(F(1), F(2)), new(F(3), F(4)), Math.Max(1, (int)MathF.Round(F(5) * 30))); break;
				case "key": Input.key = Enum.Parse<KeyCode>(w[1]); Frames(1); break;
				case "type": Input.typed = line[5..]; Frames(1); break;
				case "wait": Frames((int)MathF.Round(F(1) * 30)); break;
			}
			Console.Write(Show());
		}

		public static string Show() {
			var s = new StringBuilder($"== {scene}\n");
			var cam = Camera.main;
			if (cam != null) s.Append($"camera {cam.transform.position} angles {cam.transform.eulerAngles}\n");
			foreach (var g in GUI.shown) s.Append(g + "\n");
			foreach (var t in Each<GUIText>().Where(t => t.enabled)) s.Append($"text {t.gameObject.name} {t.font?.name}: {t.text}\n");
			foreach (var t in Each<GUITexture>().Where(t => t.enabled)) s.Append($"texture {t.gameObject.name} {t.texture?.name} at ({t.place.x + t.place.width / 2:0}, {t.place.y + t.place.height / 2:0}) size {t.place.width}\n");
			foreach (var c in Each<Collider>().Where(c => c.tag != "Untagged"))
				if (cam?.Shows(c.transform.position) is Vector2 p) s.Append($"{c.tag} {c.gameObject.name} at ({p.x:0}, {p.y:0})\n");
			foreach (var a in Each<AudioSource>()) s.Append($"{a.gameObject.name} {(a.playing ? "plays" : "stopped")}\n");
			return s.ToString();
		}
	}
}
