// Stand-in for Unity's UI (Text, Image, Button), events and scene management; no Unity here.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }

		/// <summary>
		/// Not in Unity's UnityEvent: it gives a clone with its own listener list, so listeners
		/// added to or removed from the copy leave this event unchanged.
		/// </summary>
		internal UnityEvent Copy()
		{
			UnityEvent e = (UnityEvent)MemberwiseClone();
			e.listeners = new List<UnityAction>(listeners);
			return e;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// Completes at the next frame; the name is matched in any case.
		public static void LoadScene(string name) { Engine.pendingScene = name; }
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
