// Stand-in for the game engine's camera, physics, rendering, sound and UI components (UnityEngine,
// UnityEngine.UI), written from what the game's scripts call. Rendering and sound only hold state.
using System.Linq;

namespace UnityEngine
{
	// An orthographic camera drawing into rect, a part of the screen.
	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;

		public static Camera main
		{
			// Returns the first live object holding a Camera, whatever its tag or enabled state.
			// Unity's Camera.main is the first enabled camera tagged MainCamera.
			get { return Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + ((p.x - rect.x * Screen.width) / w * 2 - 1) * orthographicSize * w / h,
				c.y + ((p.y - rect.y * Screen.height) / h * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			Vector3 c = transform.position;
			return new Vector3(rect.x * Screen.width + ((p.x - c.x) / (orthographicSize * w / h) + 1) / 2 * w,
				rect.y * Screen.height + ((p.y - c.y) / orthographicSize + 1) / 2 * h, p.z - c.z);
		}
	}

	public class Collider : Component { }

	// A box of size times the object's scale, around its position plus center.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest box on a layer in layerMask that the ray meets within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0)
					continue;
				Vector3 scale = box.transform.localScale, at = box.transform.position;
				float near = 0, far = best;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					// Boxes stay axis-aligned here and ignore rotation, whereas Unity's
					// BoxCollider turns with its transform.
					float half = System.Math.Abs(box.size[i] * scale[i]) / 2, mid = at[i] + box.center[i] * scale[i];
					if (direction[i] == 0)
					{
						if (System.Math.Abs(origin[i] - mid) > half)
							far = -1;
						continue;
					}
					float t1 = (mid - half - origin[i]) / direction[i], t2 = (mid + half - origin[i]) / direction[i];
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (near <= far)
				{
					best = near;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class GUITexture : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class GUIText : Component
	{
		public Material material = new Material();
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public float volume = 1f;
		public bool isPlaying;

		public void Play() { isPlaying = true; }

		public void PlayOneShot(AudioClip clip) { isPlaying = true; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
		public Color color = new Color(1, 1, 1, 1);

		public Transform rectTransform { get { return transform; } }
	}
}
