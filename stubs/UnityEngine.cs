// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members that the
// game's scripts call. There are no frames: AddComponent runs Awake and then Start at once,
// StartCoroutine runs a coroutine to its end at once, nothing calls Update, and nothing is drawn,
// played or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		internal virtual bool isDestroyed {
			get { return destroyed; }
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.isDestroyed;
			bool bNull = (object)b == null || b.isDestroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object obj) {
			return obj != null;
		}

		public override bool Equals (object other) {
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)(Object)((GameObject)(Object)original).Clone ();
		}

		// Takes the object out of its parent; it and its children compare equal to null from then on.
		public static void Destroy (Object obj) {
			if (obj == null) {
				return;
			}
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			go.MarkDestroyed ();
		}
	}

	public class GameObject : Object {
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf = true;
		List<Component> components = new List<Component> ();

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			Call (component, "Awake", null);
			Call (component, "Start", null);
			return component;
		}

		public T GetComponent<T> () {
			foreach (Component component in components) {
				if (component is T) {
					return (T)(object)component;
				}
			}
			return default (T);
		}

		public Component GetComponent (string type) {
			return components.Find (component => component.GetType ().Name == type);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		// Calls the method of that name, public or not, on each script of the object, passing arg
		// where the method takes one.
		public void SendMessage (string methodName, object arg = null) {
			foreach (Component component in components.ToArray ()) {
				Call (component, methodName, arg);
			}
		}

		static void Call (object target, string methodName, object arg) {
			for (Type type = target.GetType (); type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod (methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (method != null) {
					method.Invoke (target, method.GetParameters ().Length == 0 ? null : new object[] { arg });
					return;
				}
			}
		}

		internal GameObject Clone () {
			GameObject copy = new GameObject (name);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			foreach (Component component in components) {
				Component componentCopy = component.Copy ();
				componentCopy.gameObject = copy;
				copy.components.Add (componentCopy);
			}
			foreach (Transform child in transform) {
				child.gameObject.Clone ().transform.parent = copy.transform;
			}
			return copy;
		}

		internal void MarkDestroyed () {
			destroyed = true;
			foreach (Transform child in transform) {
				child.gameObject.MarkDestroyed ();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool isDestroyed {
			get { return gameObject.destroyed; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal Component Copy () {
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) {
			while (routine.MoveNext ()) {
				if (routine.Current is IEnumerator) {
					StartCoroutine ((IEnumerator)routine.Current);
				}
			}
		}
	}

	// No parent here is rotated or scaled: a position is the parent's position plus localPosition.
	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value); }
		}

		public void SetParent (Transform newParent) {
			if (parentTransform != null) {
				parentTransform.children.Remove (this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add (this);
			}
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		public Transform Find (string childName) {
			return children.Find (child => child.name == childName);
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}
	}

	public class RectTransform : Transform {
		public Rect rect;
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator * (Vector2 v, float f) {
			return new Vector2 (v.x * f, v.y * f);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y);
		}

		public override string ToString () {
			return "(" + x + ", " + y + ")";
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public static Vector3 zero = new Vector3 (0, 0, 0);
		public static Vector3 one = new Vector3 (1, 1, 1);

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 v, float f) {
			return new Vector3 (v.x * f, v.y * f, v.z * f);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}

		public override string ToString () {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler (Vector3 euler) {
			Quaternion rotation = new Quaternion ();
			rotation.eulerAngles = euler;
			return rotation;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public static Color white = new Color (1, 1, 1, 1);

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 center {
			get { return new Vector2 (x + width / 2, y + height / 2); }
		}

		public Vector2 size {
			get { return new Vector2 (width, height); }
		}
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		public Bounds (Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}
	}

	public static class Mathf {
		public static int FloorToInt (float f) {
			return (int)Math.Floor (f);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		// The max is left out.
		public static int Range (int min, int max) {
			return random.Next (min, max);
		}

		// The max is kept.
		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
	}

	// The game's art and sounds aren't here: each asset is a blank placeholder named after its path.
	public static class Resources {
		static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static T Load<T> (string path) where T : Object, new() {
			string key = typeof (T).Name + ":" + path;
			Object asset;
			if (!assets.TryGetValue (key, out asset)) {
				asset = new T ();
				asset.name = path;
				assets [key] = asset;
			}
			return (T)asset;
		}
	}

	public class WaitForSeconds {
		public WaitForSeconds (float seconds) {
		}
	}

	// A sprite of one unit square.
	public class Renderer : Component {
		public Bounds bounds {
			get { return new Bounds (transform.position, transform.localScale); }
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public bool playOnAwake = true;

		public void Play () {
		}

		public void PlayOneShot (AudioClip clip) {
		}
	}

	public class ParticleSystem : Component {
	}

	public class Rigidbody2D : Component {
		public bool simulated = true;

		public void AddForce (Vector2 force) {
		}

		public void AddTorque (float torque) {
		}
	}

	public class Canvas : Behaviour {
	}
}
