// Stand-in for the Unity engine's built-in components, box physics and layers: only the members that the game's
// scripts call. Nothing is drawn or heard; sounds and animations are kept as state and logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Pause () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip, float volumeScale = 1f) {
			Debug.Log("Sound: " + clip.name + " at " + volumeScale.ToString("0.##"));
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
	}

	public class Animation : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	/// <summary>Keeps parameters and the state last cross-faded to.</summary>
	public class Animator : Behaviour {
		public Dictionary<string, float> parameters = new Dictionary<string, float>();
		public string state = "";
		public List<string> triggers = new List<string>();
		public void SetBool (string name, bool value) { parameters[name] = value ? 1 : 0; }
		public bool GetBool (string name) { return GetFloat(name) != 0; }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public float GetFloat (string name) { return parameters.TryGetValue(name, out float v) ? v : 0; }
		public void SetTrigger (string name) { triggers.Add(name); }
		/// <summary>
		/// The state changes at once and transitionDuration is ignored, unlike Unity, where the
		/// Animator blends over that time.
		/// </summary>
		public void CrossFade (string state, float transitionDuration) { this.state = state; }
	}

	public class Collider : Component {
		public bool enabled = true;
		internal Vector3 min, max;
	}

	/// <summary>Its world box is the axis-aligned box around the rotated box; scale is not applied.</summary>
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public Vector3 center;
		internal void UpdateBounds () {
			Vector3 c = transform.TransformPoint(center);
			Quaternion r = transform.rotation;
			Vector3 a = r * new Vector3(size.x / 2, 0, 0), b = r * new Vector3(0, size.y / 2, 0), d = r * new Vector3(0, 0, size.z / 2);
			Vector3 e = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(d.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(d.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(d.z));
			min = c - e;
			max = c + e;
		}
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
	}

	public static class LayerMask {
		private static List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		/// <summary>User layers get the numbers from 8 on, in the order they are first named.</summary>
		public static int NameToLayer (string name) {
			// A name not yet known is added as a new layer here, unlike Unity, where NameToLayer
			// gives -1 for an undefined name.
			if (!layers.Contains(name)) layers.Add(name);
			return layers.IndexOf(name);
		}
	}

	public static class Physics {
		internal static BoxCollider[] Active () {
			BoxCollider[] all = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToArray();
			foreach (BoxCollider c in all) c.UpdateBounds();
			return all;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			float best = float.MaxValue;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			foreach (BoxCollider c in Active().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
				float[] lo = { c.min.x, c.min.y, c.min.z }, hi = { c.max.x, c.max.y, c.max.z };
				// A ray that starts inside a box hits it at distance 0 here, unlike Unity, whose
				// raycasts do not detect a collider that contains the origin.
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (d[i] == 0) {
						if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near <= far && near < best) best = near;
			}
			if (best == float.MaxValue) return false;
			hit.distance = best;
			hit.point = origin + direction * best;
			return true;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius) {
			return Active().Where(c => Vector3.Distance(position, new Vector3(Mathf.Clamp(position.x, c.min.x, c.max.x), Mathf.Clamp(position.y, c.min.y, c.max.y), Mathf.Clamp(position.z, c.min.z, c.max.z))) <= radius).ToArray();
		}

		internal static bool Overlap (BoxCollider a, BoxCollider b) {
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
		}
	}
}
