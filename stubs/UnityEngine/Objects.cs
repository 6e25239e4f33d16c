// Stand-in for Unity's engine: objects, components, transforms and the math types, as plain as the scripts allow.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// the clone takes its place before its scripts' Awake, and gets its own copy of each component
		public static Object Instantiate(Object o, Vector3 p, Quaternion r) {
			var g = (GameObject)o;
			var c = new GameObject(g.name + "(Clone)") { tag = g.tag };
			c.transform.position = p;
			foreach (var k in g.comps) c.Add(k.Copy());
			return c;
		}

		public static void Destroy(Object o, float t = 0) => Engine.dying.Add(((GameObject)o, Time.time + t));
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal System.Collections.Generic.List<Component> comps = new();
		bool live;

		// a prefab is made with scene false: it stays out of the scene and gets no messages
		public GameObject(string n, bool scene = true) {
			name = n;
			transform = new Transform { gameObject = this };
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
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		internal Component Copy() => (Component)MemberwiseClone();

		// the scripts' messages are private methods, called by name
		internal void Call(string m, params object[] a) => GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, a);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		// runs up to the first yield at once, then on in the frames
		public void StartCoroutine(IEnumerator e) {
			if (e.MoveNext()) Engine.routines.Add(e);
		}

		public static void print(object m) => Debug.Log(m);
	}

	public class Transform : Component {
		public Transform parent;
		Vector3 p, e;

		// position and angles are kept relative to the parent, so that children follow it
		public Vector3 position {
			get => parent == null ? p : parent.position + parent.TransformDirection(p);
			set => p = parent == null ? value : parent.Turn(value - parent.position, -1);
		}

		// angles add up along the parents: exact for a yawing player and its pitching camera
		public Vector3 eulerAngles {
			get => parent == null ? e : parent.eulerAngles + e;
			set => e = parent == null ? value : value - parent.eulerAngles;
		}

		public void Rotate(Vector3 v) => e += v;
		public Vector3 TransformDirection(Vector3 v) => Turn(v, 1);

		// turns v by the angles as Unity orders them (z, x, then y), or back with s = -1
		internal Vector3 Turn(Vector3 v, int s) {
			var a = eulerAngles * (s * MathF.PI / 180);
			foreach (var k in s > 0 ? "zxy" : "yxz") {
				float r = a[k - 'x'], c = MathF.Cos(r), n = MathF.Sin(r);
				v = k == 'x' ? new Vector3(v.x, v.y * c - v.z * n, v.y * n + v.z * c)
					: k == 'y' ? new Vector3(v.x * c + v.z * n, v.y, v.z * c - v.x * n)
					: new Vector3(v.x * c - v.y * n, v.x * n + v.y * c, v.z);
			}
			return v;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 down = new(0, -1, 0), forward = new(0, 0, 1), back = new(0, 0, -1);
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
		public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
		internal bool Contains(float px, float py) => px >= x && px <= x + width && py >= y && py <= y + height;
	}

	public static class Mathf {
		public const float Rad2Deg = 180 / MathF.PI;
		public static float Pow(float a, float b) => MathF.Pow(a, b);
		public static float Atan(float a) => MathF.Atan(a);
	}
}
