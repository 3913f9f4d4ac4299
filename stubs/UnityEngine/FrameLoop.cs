// Stand-in only: a small frame loop that plays the Unity engine's part for the game's scripts. Each Step is one
// frame of 1/60 s: input, Start, Update, coroutines, LateUpdate, then OnCollisionEnter for boxes that begin to touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class FrameLoop {
		private class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float wakeTime;
		}

		private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static List<Coroutine> coroutines = new List<Coroutine>();
		private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		private const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>While a scene loads, Awake waits, as in Unity, so that its fields can be set first.</summary>
		public static bool loading;

		public static void EndLoad () {
			loading = false;
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null).ToArray()) g.AwakeAll();
		}

		internal static void Register (MonoBehaviour b) { behaviours.Add(b); }

		internal static void Awake (MonoBehaviour b) { Call(b, "Awake", null); }

		/// <summary>Calls a public or private method by name, with the value where it takes one.</summary>
		internal static bool Call (MonoBehaviour b, string method, object value) {
			foreach (MethodInfo m in b.GetType().GetMethods(Flags).Where(m => m.Name == method)) {
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value)) {
					m.Invoke(b, new[] { value });
					return true;
				}
				if (p.Length == 0) {
					m.Invoke(b, null);
					return true;
				}
			}
			return false;
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Resume(c)) coroutines.Add(c);
		}

		private static bool Resume (Coroutine c) {
			if (!c.routine.MoveNext()) return false;
			c.wakeTime = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}

		private static bool Live (MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		public static void Step () {
			// Every Step advances time by a fixed 1/60 s, unlike Unity, where deltaTime is
			// measured from real frame times.
			Time.deltaTime = 1f / 60f;
			Time.time += Time.deltaTime;
			Input.last = Input.now;
			Input.now = new HashSet<string>(Input.held);
			behaviours.RemoveAll(b => !b);
			MonoBehaviour[] frame = behaviours.ToArray();
			foreach (MonoBehaviour b in frame) {
				if (Live(b) && !b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			foreach (MonoBehaviour b in frame) if (Live(b) && b.started) Call(b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (Time.time >= c.wakeTime && !Resume(c)) coroutines.Remove(c);
			}
			foreach (MonoBehaviour b in frame) if (Live(b) && b.started) Call(b, "LateUpdate", null);
			Collide();
		}

		private static void Collide () {
			BoxCollider[] boxes = Physics.Active();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					if (Physics.Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
				}
			}
			foreach ((BoxCollider a, BoxCollider b) in now.Where(p => !touching.Contains(p)).ToArray()) {
				// Any two enabled boxes that begin to overlap get OnCollisionEnter, with no
				// Rigidbody needed; Unity needs a Rigidbody on one side and sends trigger messages
				// for trigger colliders.
				a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
			}
			touching = now;
		}
	}
}
