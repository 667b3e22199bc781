// Stand-in for Unity's object model (Object, GameObject, Component, Transform, behaviours); no Unity
// here. Only the members that src/ and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity: a destroyed object tests false.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Engine.Clone(go, null, map);
			copy.name = go.name + "(Clone)";
			foreach (object o in map.Values) {
				if (o is Component c && !(c is Transform)) Engine.Remap(c, map);
			}
			Engine.Awake(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		/// <summary>
		/// Takes effect at once, unlike Unity, which destroys at the end of the frame and sends
		/// OnDestroy; here the object tests false straight away and no message is sent.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is Component c && !(obj is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; return; }
			if (obj is GameObject go) Engine.DestroyTree(go);
			else if (obj != null) obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.persistent = true;
		}

		internal Object CloneShallow() { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool persistent;
		bool active = true;

		public GameObject(string name = "GameObject") : this(name, false) { }

		// An asset (a prefab) is outside every scene: not found, not updated, not destroyed on load.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (!asset) Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes here; Unity would also send OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity calls Awake at once on a component added to an active object; here it waits
			// for the next Frame.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Active objects only, oldest first.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects) if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Runs to its first yield now, then on from frame to frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity returns a Coroutine handle that StopCoroutine can take; this stub returns
			// null.
			Engine.Step(new Coroutine { owner = this, routine = routine });
			return null;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// No rotation or scale: a position is the parent's plus the local one.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
		}

		public void SetSiblingIndex(int index)
		{
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
		}

		public Transform FindChild(string n)
		{
			foreach (Transform c in children) if (c.gameObject.name == n) return c;
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
