// Stand-in for the Unity engine: only what the scripts call, run as a text player (Player.Run).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero;

		public Vector3 (float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion {
		/// <summary>
		/// This stub leaves identity as the all-zero default, unlike Unity, where it is (0, 0, 0,
		/// 1).
		/// </summary>
		public static readonly Quaternion identity;
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color white = new Color (1, 1, 1), yellow = new Color (1, 1, 0);

		public Color (float r, float g, float b, float a = 1) {
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		public override string ToString () {
			return "(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}

	public class Object {
		public string name;

		/// <summary>
		/// This stub only checks for null; Unity also gives false for a destroyed object, but here
		/// a destroyed object stays true.
		/// </summary>
		public static implicit operator bool (Object o) {
			return o != null;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject go = (GameObject)original;
			return go.Copy (null, position - go.transform.position);
		}

		/// <summary>
		/// This stub removes the object at once and accepts only game objects; Unity destroys at
		/// the end of the frame and also accepts components.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			go.Leave ();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			scene.Add (this);
			transform = AddComponent<Transform> ();
		}

		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour) (c as MonoBehaviour).Call ("Awake");
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return (T)components.Find (c => c is T);
		}

		internal GameObject Copy (Transform parent, Vector3 shift) {
			GameObject go = new GameObject (name);
			go.transform.position = transform.position + shift;
			go.transform.parent = parent;
			foreach (Component c in components) {
				if (c is Transform) continue;
				// A cloned behaviour keeps its started flag and gets no Awake, whereas Unity runs
				// Awake and Start on an instantiated clone.
				Component k = c.Clone ();
				k.gameObject = go;
				go.components.Add (k);
				MeshFilter mf = k as MeshFilter;
				if (mf != null) mf.mesh = new Mesh { colors = (Color[])mf.mesh.colors.Clone () };
			}
			foreach (Transform t in transform.children) t.gameObject.Copy (go.transform, shift);
			return go;
		}

		internal void Leave () {
			scene.Remove (this);
			foreach (Transform t in transform.children) t.gameObject.Leave ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		internal Component Clone () {
			return (Component)MemberwiseClone ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		internal List<Transform> children = new List<Transform> ();
		Transform up;

		public Transform parent {
			get { return up; }
			set {
				if (up != null) up.children.Remove (this);
				up = value;
				if (up != null) up.children.Add (this);
			}
		}

		public Transform FindChild (string name) {
			return children.Find (t => t.gameObject.name == name);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal void Call (string method) {
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke (this, null);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Mesh {
		public Color[] colors = new Color[0];
		/// <summary>
		/// This stub fixes the count at 4; in Unity it is the number of vertices the mesh holds.
		/// </summary>
		public readonly int vertexCount = 4;
	}

	public class MeshFilter : Component {
		public Mesh mesh = new Mesh ();
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("sound " + clip.name);
		}
	}

	public static class Resources {
		public static Object Load (string path) {
			string file = AppContext.BaseDirectory + "Assets/Resources/" + path;
			if (File.Exists (file + ".wav")) return new AudioClip { name = Path.GetFileName (path) };
			GameObject model = new GameObject (Path.GetFileName (path));
			// A missing file throws here, where Unity's Resources.Load returns null.
			foreach (string line in File.ReadAllLines (file + ".txt")) {
				string[] part = line.Split (' ');
				GameObject go = new GameObject (part [0]);
				go.AddComponent<Renderer> ();
				go.AddComponent<MeshFilter> ();
				go.transform.parent = model.transform;
				go.transform.position = new Vector3 (float.Parse (part [1]), float.Parse (part [2]), 0);
			}
			model.Leave ();
			return model;
		}
	}

	public enum TouchPhase {
		Began
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector3 position;
	}

	public static class Input {
		public static int touchCount;
		public static bool simulateMouseWithTouches = true;
		internal static Touch touch;

		public static Touch GetTouch (int index) {
			// The index is ignored; this returns the one touch that Player set for the current
			// line.
			return touch;
		}
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public class Camera : Component {
		public static Camera main;

		public Camera () {
			main = this;
		}

		public Ray ScreenPointToRay (Vector3 point) {
			// The screen point itself becomes the origin, with no projection.
			return new Ray { origin = point };
		}
	}

	public static class Physics {
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit ();
			foreach (GameObject go in GameObject.scene) {
				Vector3 d = go.transform.position - ray.origin;
				// This stub only tests a 1 by 1 square around each position, ignoring collider
				// size and ray direction.
				if (go.GetComponent<Collider> () != null && Math.Abs (d.x) < 0.5f && Math.Abs (d.y) < 0.5f) {
					hit.transform = go.transform;
					return true;
				}
			}
			return false;
		}
	}

	public static class Player {
		public static void Run (TextReader input) {
			string line = "";
			do {
				string[] w = line.Split (' ');
				float x = 0, y = 0;
				string kind = w.Length == 3 && float.TryParse (w [1], out x) && float.TryParse (w [2], out y) ? w [0] : "";
				Vector3 point = new Vector3 (x, y, 0);
				Input.touchCount = kind == "touch" ? 1 : 0;
				Input.touch = new Touch { phase = TouchPhase.Began, position = point };
				foreach (MonoBehaviour b in Behaviours ()) {
					if (b.started) continue;
					b.started = true;
					b.Call ("Start");
				}
				RaycastHit hit;
				if ((kind == "click" || kind == "touch" && Input.simulateMouseWithTouches) && Physics.Raycast (Camera.main.ScreenPointToRay (point), out hit))
					foreach (Component c in hit.transform.gameObject.components)
						if (c is MonoBehaviour) (c as MonoBehaviour).Call ("OnMouseDown");
				foreach (MonoBehaviour b in Behaviours ()) b.Call ("Update");
				foreach (GameObject go in GameObject.scene) {
					Renderer r = go.GetComponent<Renderer> ();
					if (r == null || !r.enabled) continue;
					Color[] colors = go.GetComponent<MeshFilter> ().mesh.colors;
					Vector3 p = go.transform.position;
					Console.WriteLine (go.name + " " + p.x + " " + p.y + " " + (colors.Length > 0 ? colors [0] : Color.white));
				}
				Console.WriteLine ();
			} while ((line = input.ReadLine ()) != null);
			GameObject.scene.Clear ();
		}

		static List<Component> Behaviours () {
			List<Component> list = new List<Component> ();
			foreach (GameObject go in GameObject.scene) list.AddRange (go.components.FindAll (c => c is MonoBehaviour));
			return list;
		}
	}
}
