// A stand-in for Unity's part: 2D colliders, layers and the two queries the scripts make, with
// axis-aligned boxes and circles.
using System;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public Vector2 offset;

		internal Vector2 center {
			get { return (Vector2)transform.position + offset; }
		}

		internal virtual bool contains(Vector2 p) {
			return false;
		}

		//Where the segment from a to b first enters, as a fraction of it; -1 when it does not
		internal virtual float enter(Vector2 a, Vector2 b) {
			return -1;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal override bool contains(Vector2 p) {
			Vector2 c = center;
			return Mathf.Abs(p.x - c.x) <= size.x / 2 && Mathf.Abs(p.y - c.y) <= size.y / 2;
		}

		internal override float enter(Vector2 a, Vector2 b) {
			Vector2 c = center;
			float from = 0, to = 1;

			if (!slab(a.x, b.x - a.x, c.x - size.x / 2, c.x + size.x / 2, ref from, ref to) || !slab(a.y, b.y - a.y, c.y - size.y / 2, c.y + size.y / 2, ref from, ref to)) {
				return -1;
			}

			return from;
		}

		private static bool slab(float start, float d, float min, float max, ref float from, ref float to) {
			if (d == 0) {
				return start >= min && start <= max;
			}

			float t1 = (min - start) / d, t2 = (max - start) / d;
			from = Math.Max(from, Math.Min(t1, t2));
			to = Math.Min(to, Math.Max(t1, t2));
			return from <= to;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override bool contains(Vector2 p) {
			return Vector2.Distance(p, center) <= radius;
		}

		internal override float enter(Vector2 a, Vector2 b) {
			Vector2 d = b - a, f = a - center;
			float qa = d.x * d.x + d.y * d.y, qb = 2 * (f.x * d.x + f.y * d.y), qc = f.x * f.x + f.y * f.y - radius * radius;

			if (qc <= 0) {
				return 0;
			}

			float disc = qb * qb - 4 * qa * qc;

			if (qa == 0 || disc < 0) {
				return -1;
			}

			float t = (-qb - (float)Math.Sqrt(disc)) / (2 * qa);
			return t >= 0 && t <= 1 ? t : -1;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;

		public static implicit operator bool(RaycastHit2D hit) {
			return hit.collider != null;
		}
	}

	public static class Physics2D {
		//The scripts only cast with a zero direction: the collider under the point, nearest the camera
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();

			foreach (Collider2D c in colliders(layerMask)) {
				if (c.contains(origin) && (hit.collider == null || c.transform.position.z < hit.collider.transform.position.z)) {
					hit.collider = c;
					hit.point = origin;
				}
			}

			return hit;
		}

		//The collider that the segment enters first, and where
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = 2;

			foreach (Collider2D c in colliders(layerMask)) {
				float t = c.enter(start, end);

				if (t >= 0 && t < nearest) {
					nearest = t;
					hit.collider = c;
					hit.point = start + (end - start) * t;
				}
			}

			return hit;
		}

		private static System.Collections.Generic.IEnumerable<Collider2D> colliders(int layerMask) {
			foreach (GameObject g in Host.objects.ToArray()) {
				if (g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0) {
					foreach (Collider2D c in g.GetComponents<Collider2D>()) {
						if (c.enabled) {
							yield return c;
						}
					}
				}
			}
		}
	}

	public static class LayerMask {
		//-1 when the name is not in the layer table
		public static int NameToLayer(string layerName) {
			return string.IsNullOrEmpty(layerName) ? -1 : Host.layers.IndexOf(layerName);
		}
	}
}
