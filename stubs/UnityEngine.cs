// A stand-in for the Unity engine: only the members that src/ and example/ use. Nothing is drawn
// and no physics is simulated. Several copies of a scene (Scene) run side by side; the one running
// is Scene.current, and Find, FindWithTag, Camera.main, Input and Photon read that copy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class RPC : Attribute {}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
	}

	public struct Quaternion { public static Quaternion identity; }

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf { public static float Sin(float f) { return (float)Math.Sin(f); } }

	// One copy of the game: its objects, what the network brought it, its Invokes, clock and mouse.
	public class Scene {
		public static Scene current;
		public List<Scene> world;
		public int actor; // the Photon stand-in's player number, 0 until the copy joins the room
		public List<GameObject> objects = new List<GameObject>();
		public List<Action> inbox = new List<Action>();
		public List<(float when, MonoBehaviour to, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		public float time;
		public Vector3 mousePosition;
		public bool down, up;
		GameObject held;

		public Scene(List<Scene> world) { this.world = world; world.Add(this); }

		public void Mouse(bool press, float x, float y) {
			mousePosition = new Vector3(x, y, 0.0f);
			if (press) down = true; else up = true;
		}

		public void Frame(float deltaTime) {
			current = this;
			Time.deltaTime = deltaTime;
			time += deltaTime;
			List<Action> gelen = inbox;
			inbox = new List<Action>();
			foreach (Action a in gelen) a();
			foreach (MonoBehaviour b in Behaviours(null).Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			foreach (var v in invokes.Where(v => v.when <= time).ToList()) { invokes.Remove(v); Call(v.to, v.method); }
			Send("FixedUpdate");
			RaycastHit hit;
			if (down) {
				held = Physics.Raycast(Camera.main.ScreenPointToRay(mousePosition), out hit, 100) ? hit.collider.gameObject : null;
				if (held != null) Send("OnMouseDown", held);
			}
			if (up && held != null) { Send("OnMouseUp", held); held = null; }
			Send("Update");
			down = up = false;
		}

		List<MonoBehaviour> Behaviours(GameObject to) {
			return (to == null ? objects : new List<GameObject> { to }).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
		}

		// Sends a message by name to every behaviour of one object, or of the whole copy.
		public void Send(string message, GameObject to = null, params object[] args) {
			foreach (MonoBehaviour b in Behaviours(to)) Call(b, message, args);
		}

		static void Call(MonoBehaviour b, string method, params object[] args) {
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float realtimeSinceStartup { get { return Scene.current.time; } }
	}

	public static class Input {
		public static Vector3 mousePosition { get { return Scene.current.mousePosition; } }
		public static bool GetMouseButtonDown(int button) { return Scene.current.down; }
	}

	public class GameObject {
		public string name, tag = "Untagged";
		public Transform transform = new Transform();
		List<Component> components = new List<Component>();

		// Made while no copy runs, it is an asset (a prefab) and in no scene.
		public GameObject(string name) {
			this.name = name;
			transform.gameObject = this;
			if (Scene.current != null) Scene.current.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		// A name, or a path of names such as "Main Camera/redTeam".
		public static GameObject Find(string name) {
			string[] yol = name.Split('/');
			GameObject g = Scene.current.objects.FirstOrDefault(o => o.name == yol[0]);
			foreach (string ad in yol.Skip(1)) g = g?.transform.Find(ad)?.gameObject;
			return g;
		}

		public static GameObject FindWithTag(string tag) { return Scene.current.objects.FirstOrDefault(o => o.tag == tag); }
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Transform parent;
		public Transform Find(string name) {
			return Scene.current.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
		}
	}

	public class MonoBehaviour : Component {
		public bool started;
		public void Invoke(string methodName, float time) { Scene.current.invokes.Add((Scene.current.time + time, this, methodName)); }
	}

	public class Material { public Color color; }
	public class Renderer : Component { public Material material = new Material(); }
	public class SpriteRenderer : Component { public Color color; }
	public class TextMesh : Component { public string text; }

	public class AudioSource : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	// Physics is not simulated: nothing moves by itself.
	public class Rigidbody : Component { public void AddForce(Vector3 force) {} }

	// A box of the given size around its object, the one shape this stand-in knows.
	public class Collider : Component {
		public bool enabled = true;
		public Vector3 size = new Vector3(1.0f, 1.0f, 1.0f);
	}

	// The camera looks straight down, so screen point (x, y) is world (x, z) and every ray points down.
	public class Camera : Component {
		public static Camera main { get { return GameObject.FindWithTag("MainCamera").GetComponent<Camera>(); } }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray { origin = new Vector3(p.x, transform.position.y, p.y) }; }
	}

	public struct Ray { public Vector3 origin; }

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		// The first enabled collider under the ray within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			foreach (Collider c in Scene.current.objects.Select(o => o.GetComponent<Collider>()).Where(c => c != null && c.enabled)) {
				Vector3 p = c.transform.position, s = c.size;
				float top = p.y + s.y / 2, distance = ray.origin.y - top;
				if (Math.Abs(ray.origin.x - p.x) <= s.x / 2 && Math.Abs(ray.origin.z - p.z) <= s.z / 2
					&& distance >= 0 && distance <= maxDistance && (hit.collider == null || top > hit.point.y))
					hit = new RaycastHit { point = new Vector3(ray.origin.x, top, ray.origin.z), collider = c };
			}
			return hit.collider != null;
		}
	}
}
