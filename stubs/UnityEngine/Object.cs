// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, MonoBehaviour):
// only the members that the game's scripts call. Not Unity; it lets the scripts run on the FrameLoop stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.All)]
	public class HideInInspector : Attribute { }

	public class Object {
		private string objectName;
		internal bool destroyed;
		public string name {
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
		}
		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		/// <summary>Clones a GameObject (or the GameObject of a component) with its components' fields and its children.</summary>
		public static Object Instantiate (Object original) {
			if (original is GameObject g) return g.Clone(null);
			Component c = (Component)original;
			return c.gameObject.Clone(null).components[c.gameObject.components.IndexOf(c)];
		}

		/// <summary>
		/// Destruction happens at once here and no OnDestroy is sent. A destroyed component also
		/// stays in its object's list, so GetComponent can still return it. Unity defers
		/// destruction to the end of the frame, calls OnDestroy and removes the component.
		/// </summary>
		public static void Destroy (Object o) {
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component c in g.components) c.destroyed = true;
				g.transform.parent = null;
				GameObject.all.Remove(g);
			}
			o.destroyed = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		private bool awoken;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
			AwakeAll();
		}

		// Awake runs once, when the object is first active in the hierarchy, and not while a scene loads.
		internal void AwakeAll () {
			if (FrameLoop.loading || !activeInHierarchy) return;
			if (!awoken) {
				awoken = true;
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) FrameLoop.Awake(b);
			}
			foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.AwakeAll();
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) {
				FrameLoop.Register(b);
				if (awoken) FrameLoop.Awake(b);
				else AwakeAll();
			}
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find (string name) {
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage (string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage (string method, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			if (activeInHierarchy) {
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) {
					received |= FrameLoop.Call(b, method, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
			}
		}

		internal GameObject Clone (Transform parent) {
			GameObject g = new GameObject(name + "(Clone)") { tag = tag, layer = layer };
			g.activeSelf = activeSelf;
			g.components.Clear();
			foreach (Component c in components) {
				// MemberwiseClone copies fields as they are, so a clone's references still point
				// at the original's objects, unlike Unity, which redirects references inside the
				// copied hierarchy to the copies.
				Component copy = c.Copy();
				copy.gameObject = g;
				g.components.Add(copy);
				if (copy is MonoBehaviour b) {
					b.started = false;
					FrameLoop.Register(b);
				}
			}
			g.transform = g.GetComponent<Transform>();
			g.transform.children = new List<Transform>();
			g.transform.parent = parent;
			foreach (Transform child in transform.children) child.gameObject.Clone(g.transform);
			if (parent == null) g.AwakeAll();
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage (string method, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(method, value, options);
		}
		internal Component Copy () { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (string method) {
			FrameLoop.StartCoroutine(this, (IEnumerator)GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null));
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>World position and rotation are derived from the local ones through the parents.</summary>
	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		// Scale is kept but does not enter positions: the scenes here scale no parent.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate (float x, float y, float z) {
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * p; }

		/// <summary>A child by its path of names, such as "Shop/Fast Start".</summary>
		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }
	}
}
