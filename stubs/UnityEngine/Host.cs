// Stand-in for the Unity player loop: keeps the scene's objects, sends the engine's messages, runs
// one frame at a time, loads scenes through builders the host registers and finds box contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MovementEffects;

namespace UnityEngine {
	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<BoxCollider> colliders = new List<BoxCollider>();
		static readonly List<(MonoBehaviour owner, IEnumerator it)> routines = new List<(MonoBehaviour, IEnumerator)>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static List<(BoxCollider, BoxCollider)> touching = new List<(BoxCollider, BoxCollider)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static int building;
		static List<GameObject> built = new List<GameObject>();
		static (string name, AsyncOperation op)? pendingLoad;

		// The live objects of the scene, kept ones included.
		public static IEnumerable<GameObject> Objects {
			get { return objects.Where(go => !go.destroyed).ToArray(); }
		}

		public static void RegisterScene(string sceneName, Action builder) {
			scenes[sceneName] = builder;
		}

		// Marks a built object and its children as a prefab: kept out of the scene.
		public static GameObject Prefab(GameObject go) {
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform) {
				Prefab(child.gameObject);
			}
			return go;
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
			if (building > 0) {
				built.Add(go);
			}
		}

		internal static void Added(Component c) {
			if (c is MonoBehaviour m) {
				behaviours.Add(m);
			}
			if (c is BoxCollider b) {
				colliders.Add(b);
			}
			if (building == 0 && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab) {
				Activate((Behaviour)c, true);
			}
		}

		// Runs the builder with Awake and OnEnable held back until every object and field is set, as
		// a scene or a copy is deserialized before its scripts wake.
		public static T Build<T>(Func<T> builder) {
			building++;
			List<GameObject> outer = built;
			built = new List<GameObject>();
			T result = builder();
			List<GameObject> made = built;
			built = outer;
			building--;
			foreach (GameObject go in made) {
				if (building > 0) {
					built.Add(go);
				} else if (!go.destroyed && !go.isPrefab && go.activeInHierarchy) {
					foreach (Component c in go.components.ToArray()) {
						if (c is Behaviour b) {
							Activate(b, true);
						}
					}
				}
			}
			return result;
		}

		internal static void Propagate(GameObject go, bool on) {
			if (building > 0 || go.isPrefab) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is Behaviour b) {
					Activate(b, on);
				}
			}
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf) {
					Propagate(child.gameObject, on);
				}
			}
		}

		static void Activate(Behaviour b, bool on) {
			if (!(b is MonoBehaviour m) || m.destroyed) {
				return;
			}
			if (on) {
				if (!m.awoken) {
					m.awoken = true;
					m.Call("Awake");
				}
				if (m.enabledValue) {
					m.Call("OnEnable");
				}
			} else if (m.awoken) {
				if (m.enabledValue) {
					m.Call("OnDisable");
				}
				StopRoutines(m);
			}
		}

		internal static GameObject Clone(GameObject source) {
			return Build(() => CloneTree(source, null, new Dictionary<Object, Object>()));
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelfValue;
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in src.transform) {
				CloneTree(child.gameObject, go.transform, map);
			}
			foreach ((Component from, Component to) in pairs) {
				CopyFields(from, to, map);
				Added(to);
			}
			return go;
		}

		// Copies the serialized fields (public or [SerializeField]), pointing references inside the
		// copied hierarchy at the copy.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Behaviour b) {
				((Behaviour)to).enabledValue = b.enabledValue;
			}
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// A plain class object in a serialized field is shared between source and
					// copy, whereas Unity's Instantiate copies a [Serializable] class by value;
					// only arrays and generic lists get new containers.
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized) {
						f.SetValue(to, MapValue(f.GetValue(from), map));
					}
				}
			}
		}

		static object MapValue(object v, Dictionary<Object, Object> map) {
			if (v is Object o) {
				return map.TryGetValue(o, out Object n) ? n : o;
			}
			if (v is Array a) {
				Array c = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) {
					c.SetValue(MapValue(a.GetValue(i), map), i);
				}
				return c;
			}
			if (v is IList list && v.GetType().IsGenericType) {
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) {
					c.Add(MapValue(item, map));
				}
				return c;
			}
			return v;
		}

		internal static void ScheduleDestroy(Object obj, float at) {
			doomed.Add((obj, at));
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			if (obj is GameObject go) {
				if (go.activeInHierarchy) {
					Propagate(go, false);
				}
				foreach (Transform child in go.transform) {
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
				go.transform.SetParentRaw(null);
				go.destroyed = true;
			} else if (obj is Component c) {
				if (c is Behaviour b && c.gameObject.activeInHierarchy) {
					Activate(b, false);
				}
				c.destroyed = true;
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator it) {
			if (it.MoveNext()) {
				routines.Add((owner, it));
			}
		}

		internal static void StopRoutines(MonoBehaviour owner) {
			routines.RemoveAll(r => r.owner == owner);
		}

		internal static AsyncOperation Load(string sceneName) {
			AsyncOperation op = new AsyncOperation();
			pendingLoad = (sceneName, op);
			return op;
		}

		// Loads a scene now: every object not kept is destroyed and the registered builder runs.
		public static void LoadScene(string sceneName) {
			if (!scenes.TryGetValue(sceneName, out Action builder)) {
				throw new ArgumentException("no scene named " + sceneName);
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keep) {
					DestroyNow(go);
				}
			}
			Sweep();
			Timing.KillAll();
			Application.loadedLevelName = sceneName;
			Build(() => { builder(); return 0; });
		}

		// Clears everything, kept objects and prefs too, for a fresh run.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				DestroyNow(go);
			}
			Sweep();
			doomed.Clear();
			touching.Clear();
			pendingLoad = null;
			Timing.KillAll();
			Time.time = 0;
			Time.timeScale = 1;
			Input.acceleration = Vector3.zero;
			PlayerPrefs.values.Clear();
		}

		static bool Live(MonoBehaviour m) {
			return !m.destroyed && m.enabledValue && m.awoken && !m.gameObject.isPrefab && m.gameObject.activeInHierarchy;
		}

		// Runs one frame of dt seconds.
		public static void Step(float dt) {
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in behaviours.ToArray()) {
				if (Live(m) && !m.started) {
					m.started = true;
					m.Call("Start");
				}
			}
			Contacts();
			Send("Update");
			foreach ((MonoBehaviour owner, IEnumerator it) r in routines.ToArray()) {
				// Any yielded value except an unfinished AsyncOperation resumes on the next frame,
				// so a yield instruction that waits for seconds in Unity waits one frame here.
				if (!routines.Contains(r) || (r.it.Current is AsyncOperation op && !op.isDone)) {
					continue;
				}
				if (!r.it.MoveNext()) {
					routines.Remove(r);
				}
			}
			Timing.Update();
			Send("LateUpdate");
			GUI.labels.Clear();
			// OnGUI runs once a frame, whereas Unity calls it once per GUI event, at least for
			// layout and repaint.
			Send("OnGUI");
			foreach ((Object obj, float at) d in doomed.ToArray()) {
				if (d.at <= Time.time) {
					doomed.Remove(d);
					DestroyNow(d.obj);
				}
			}
			Sweep();
			Input.keysDown.Clear();
			if (pendingLoad != null) {
				(string sceneName, AsyncOperation op) = pendingLoad.Value;
				pendingLoad = null;
				LoadScene(sceneName);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		static void Send(string message) {
			foreach (MonoBehaviour m in behaviours.ToArray()) {
				if (Live(m) && m.started) {
					m.Call(message);
				}
			}
		}

		static void Sweep() {
			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(m => m.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
		}

		// Box contacts: rotation is ignored, colliders under one root never touch.
		static void Contacts() {
			List<BoxCollider> live = colliders.Where(c => !c.destroyed && c.enabledValue && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy).ToList();
			List<(BoxCollider, BoxCollider)> now = new List<(BoxCollider, BoxCollider)>();
			Vector3[] lo = new Vector3[live.Count];
			Vector3[] hi = new Vector3[live.Count];
			Transform[] roots = new Transform[live.Count];
			for (int i = 0; i < live.Count; i++) {
				lo[i] = live[i].transform.position - live[i].size / 2;
				hi[i] = live[i].transform.position + live[i].size / 2;
				roots[i] = live[i].transform.root;
			}
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					// Each overlap test is strict, so boxes that only meet at a face do not touch
					// here; Unity's contact offset makes such boxes collide.
					if (roots[i] != roots[j] && lo[i].z < hi[j].z && lo[j].z < hi[i].z && lo[i].x < hi[j].x && lo[j].x < hi[i].x && lo[i].y < hi[j].y && lo[j].y < hi[i].y) {
						now.Add((live[i], live[j]));
					}
				}
			}
			// Pairs keep the colliders' order, so the messages go out in the same order every run.
			HashSet<BoxCollider> alive = new HashSet<BoxCollider>(live);
			HashSet<(BoxCollider, BoxCollider)> was = new HashSet<(BoxCollider, BoxCollider)>(touching);
			HashSet<(BoxCollider, BoxCollider)> still = new HashSet<(BoxCollider, BoxCollider)>(now);
			foreach ((BoxCollider a, BoxCollider b) in touching) {
				if (!still.Contains((a, b)) && alive.Contains(a) && alive.Contains(b) && (a.isTrigger || b.isTrigger)) {
					Tell(a, "OnTriggerExit", b);
					Tell(b, "OnTriggerExit", a);
				}
			}
			foreach ((BoxCollider a, BoxCollider b) in now) {
				if (was.Contains((a, b))) {
					continue;
				}
				// Messages go out with no check for a Rigidbody, which Unity needs on at least one
				// collider of the pair; no OnCollisionStay, OnCollisionExit or OnTriggerStay is
				// ever sent here.
				if (a.isTrigger || b.isTrigger) {
					Tell(a, "OnTriggerEnter", b);
					Tell(b, "OnTriggerEnter", a);
				} else {
					// The contact point is the midpoint of the two centres, not a point on the
					// touching surfaces as in Unity.
					Vector3 point = (a.transform.position + b.transform.position) / 2;
					Tell(a, "OnCollisionEnter", new Collision(b, point));
					Tell(b, "OnCollisionEnter", new Collision(a, point));
				}
			}
			touching = now;
		}

		static void Tell(Collider c, string message, object arg) {
			if (c.destroyed) {
				return;
			}
			c.gameObject.SendMessage(message, arg);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) {
				body.gameObject.SendMessage(message, arg);
			}
		}
	}
}
