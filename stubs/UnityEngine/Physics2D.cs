// Stand-in for the Unity engine, written for this project: 2D point overlap against axis-aligned boxes.
// No rigid bodies and no rotation.
namespace UnityEngine {
	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size;

		// A box of size times the absolute scale of the transform and its parents, edges included.
		internal bool Contains(Vector2 point) {
			Vector2 centre = transform.position;
			float halfWidth = size.x / 2;
			float halfHeight = size.y / 2;
			for (Transform t = transform; t != null; t = t.parent) {
				halfWidth *= Mathf.Abs(t.localScale.x);
				halfHeight *= Mathf.Abs(t.localScale.y);
			}
			return point.x >= centre.x - halfWidth && point.x <= centre.x + halfWidth
				&& point.y >= centre.y - halfHeight && point.y <= centre.y + halfHeight;
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = ~0) {
			Collider2D[] results = new Collider2D[1];
			return OverlapPointNonAlloc(point, results, layerMask) > 0 ? results[0] : null;
		}

		// Fills results with the enabled boxes of the scene on the masked layers that hold the point.
		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask) {
			int count = 0;
			foreach (GameObject go in Engine.objects) {
				if ((layerMask & 1 << go.layer) == 0) {
					continue;
				}
				foreach (Component component in go.components) {
					if (count < results.Length && component is BoxCollider2D box && box.enabled && box.Contains(point)) {
						results[count++] = box;
					}
				}
			}
			return count;
		}
	}
}
