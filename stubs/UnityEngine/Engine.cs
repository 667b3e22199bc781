// Stand-in for Unity's player loop: scene loading, the life cycle of behaviours by reflection,
// coroutines and focus events. Not part of Unity's API: the host drives it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingScene;
		internal static string activeScene = string.Empty;

		// Builds the named scene (any case) and returns its name as the project spells it.
		public static Func<string, string> sceneBuilder;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		public static bool Busy { get { return pendingScene != null || coroutines.Count > 0; } }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			pendingScene = null;
			activeScene = string.Empty;
			Time.timeScale = 1;
		}

		// One frame: pending scene load, Start and Update of active behaviours, then coroutines.
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			if (pendingScene != null) Load();
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
				if (!b.started && Alive(b)) { b.started = true; Call(b, "Start"); }
				if (Alive(b)) Call(b, "Update");
			}
			Coroutine[] running = coroutines.ToArray();
			coroutines.Clear();
			foreach (Coroutine c in running) {
				if (!Alive(c.owner)) continue;
				// Any other yielded value, null included, resumes on the next frame; Unity would
				// also hold the routine for waits such as WaitForSeconds or a yielded coroutine,
				// which this stub does not.
				if (c.routine.Current is WWW w && !w.isDone) coroutines.Add(c);
				else Step(c);
			}
			Input.click = false;
		}

		public static void Focus(bool hasFocus)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationFocus", hasFocus);
		}

		static void Load()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyTree(go);
			}
			int first = objects.Count;
			activeScene = sceneBuilder(name);
			foreach (GameObject go in objects.GetRange(first, objects.Count - first)) {
				if (go.transform.parent == null) Awake(go);
			}
		}

		static bool Alive(MonoBehaviour b)
		{
			return b && b.gameObject && b.gameObject.activeInHierarchy && b.enabled;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components) if (c is MonoBehaviour b && Alive(b)) list.Add(b);
			}
			return list;
		}

		static void Call(MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || !Alive(b)) return;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Step(Coroutine c)
		{
			try {
				if (c.routine.MoveNext()) coroutines.Add(c);
			} catch (Exception e) {
				Debug.LogError(e);
			}
		}

		internal static void Awake(GameObject go)
		{
			if (!go || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour b && !b.awoken && go) { b.awoken = true; Call(b, "Awake"); }
			}
			foreach (Transform t in go.transform.children.ToArray()) Awake(t.gameObject);
		}

		internal static void DestroyTree(GameObject go)
		{
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			Destroyed(go);
		}

		/// <summary>
		/// Unlike Unity, which sends OnDisable and OnDestroy to the behaviours, this stub only
		/// marks the tree destroyed, so its objects test false and drop out of the frame loop.
		/// </summary>
		static void Destroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform t in go.transform.children) Destroyed(t.gameObject);
		}

		internal static GameObject Clone(GameObject go, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(go.name);
			copy.SetActive(go.activeSelf);
			copy.transform.localPosition = go.transform.localPosition;
			if (parent != null) copy.transform.SetParent(parent, false);
			map[go] = copy;
			map[go.transform] = copy.transform;
			foreach (Component c in go.components.GetRange(1, go.components.Count - 1)) {
				Component c2 = (Component)c.CloneShallow();
				c2.gameObject = copy;
				if (c2 is MonoBehaviour b) b.awoken = b.started = false;
				copy.components.Add(c2);
				map[c] = c2;
			}
			foreach (Transform t in go.transform.children) Clone(t.gameObject, copy.transform, map);
			return copy;
		}

		// Fields that point inside the original are pointed at the clone's parts; events are copied.
		internal static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v == null) continue;
					if (map.TryGetValue(v, out object n)) f.SetValue(c, n);
					else if (v is Events.UnityEvent e) f.SetValue(c, e.Copy());
					else if (v is Object[] array) {
						Array a = (Array)array.Clone();
						for (int i = 0; i < a.Length; i++) {
							object item = a.GetValue(i);
							if (item != null && map.TryGetValue(item, out object m)) a.SetValue(m, i);
						}
						f.SetValue(c, a);
					}
				}
			}
		}
	}
}
