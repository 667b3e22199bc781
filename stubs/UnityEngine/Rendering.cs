// Stand-in for Unity's 2D rendering and physics (sprites, textures, renderers, camera, colliders,
// raycast) and audio; no Unity here. Nothing is drawn: the host prints what would be shown.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		// The sprite takes its texture's name, so the host can tell which image is shown.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture == null ? string.Empty : texture.name };
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public Transform transform;
		public static implicit operator bool(RaycastHit2D hit) { return hit.transform != null; }
	}

	public static class Physics2D
	{
		// A point query: the active object whose enabled box holds the point, nearest the camera
		// (lowest z) first.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D best = new RaycastHit2D();
			foreach (GameObject go in Engine.objects) {
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (box == null || !box.enabled || !go.activeInHierarchy) continue;
				Vector3 p = go.transform.position;
				if (System.Math.Abs(origin.x - p.x) <= box.size.x / 2 && System.Math.Abs(origin.y - p.y) <= box.size.y / 2
					&& (best.transform == null || p.z < best.transform.position.z)) {
					best.transform = go.transform;
				}
			}
			return best;
		}
	}

	public class Camera : Behaviour
	{
		public int pixelWidth = 600;
		public int pixelHeight = 1000;
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		// Orthographic: the screen's height spans twice the size, centred on the camera.
		float unit { get { return 2 * orthographicSize / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(pixelWidth / 2f + (p.x - c.x) / unit, pixelHeight / 2f + (p.y - c.y) / unit, p.z);
		}
	}

	// No sound device: it counts how often it played, and the host shows it.
	public class AudioSource : Behaviour
	{
		public int played;
		public void Play() { played++; }
	}
}
