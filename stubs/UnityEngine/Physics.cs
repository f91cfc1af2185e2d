// Stand-in for the engine (UnityEngine): camera, input, screen and ray casts against box and mesh
// colliders. No physics simulation and no renderer.
using System;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	/// <summary>The host presses, moves and releases the mouse; a press or release lasts one frame.</summary>
	public static class Input
	{
		private static bool down;
		private static bool up;

		public static Vector3 mousePosition;

		/// <summary>
		/// Only button 0 is tracked in this stub, so any other button always gives false; Unity
		/// reports buttons 0 to 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		public static void Press(Vector3 screenPosition)
		{
			mousePosition = screenPosition;
			down = true;
		}

		public static void Release()
		{
			up = true;
		}

		internal static void EndFrame()
		{
			down = false;
			up = false;
		}
	}

	/// <summary>An orthographic camera looking along +z, 100 screen pixels to a world unit.</summary>
	public class Camera : Behaviour
	{
		private const float PixelsPerUnit = 100f;

		public static Camera main
		{
			// This stub takes the first active root object that carries a Camera, ignoring tags
			// and child objects, unlike Unity, which returns the first enabled camera tagged
			// MainCamera.
			get { return Engine.roots.Where(r => r.activeInHierarchy).Select(r => r.GetComponent<Camera>()).FirstOrDefault(c => !(c is null)); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			// The ray always points along +z here, whatever the camera's rotation; in Unity it
			// follows the camera's own forward direction.
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y)), Vector3.forward);
		}

		/// <summary>Nothing is drawn: the screen stays blank.</summary>
		public void Render()
		{
		}
	}

	public static class Physics
	{
		/// <summary>The nearest hit among the active colliders of the scene.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject root in Engine.roots.ToList())
			{
				foreach (Collider c in Colliders(root))
				{
					RaycastHit hit;
					if (c.Raycast(ray, out hit, float.MaxValue) && (!found || hit.distance < hitInfo.distance))
					{
						hitInfo = hit;
						found = true;
					}
				}
			}
			return found;
		}

		private static System.Collections.Generic.IEnumerable<Collider> Colliders(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return Enumerable.Empty<Collider>();
			}
			return go.components.OfType<Collider>().Concat(go.transform.children.SelectMany(c => Colliders(c.gameObject)));
		}
	}

	public abstract class Collider : Component
	{
		public abstract Bounds bounds { get; }

		public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance);

		protected bool Hit(Ray ray, float distance, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { collider = this, distance = distance, point = ray.origin + ray.direction * distance };
			return distance >= 0f && distance <= maxDistance;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Bounds here ignore the transform's rotation and scale, unlike Unity, whose collider
		/// bounds follow both.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }

		/// <summary>Slab test against the world-aligned box.</summary>
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			Bounds b = bounds;
			float near = float.MinValue;
			float far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { b.min.x, b.min.y, b.min.z };
			float[] max = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						hitInfo = new RaycastHit();
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return Hit(ray, Math.Max(near, 0f), maxDistance, out hitInfo) && near <= far && far >= 0f;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	/// <summary>Hits the mesh's triangles (placed at the object's position), not its bounds.</summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		public override Bounds bounds
		{
			get
			{
				Vector3[] v = sharedMesh.vertices.Select(p => transform.position + p).ToArray();
				Vector3 min = new Vector3(v.Min(p => p.x), v.Min(p => p.y), v.Min(p => p.z));
				Vector3 max = new Vector3(v.Max(p => p.x), v.Max(p => p.y), v.Max(p => p.z));
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			int[] tris = sharedMesh.triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				float distance;
				RaycastHit hit;
				if (Intersect(ray, Vertex(tris[i]), Vertex(tris[i + 1]), Vertex(tris[i + 2]), out distance)
					&& Hit(ray, distance, maxDistance, out hit) && (!found || distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		private Vector3 Vertex(int index)
		{
			return transform.position + sharedMesh.vertices[index];
		}

		/// <summary>Möller–Trumbore ray and triangle intersection.</summary>
		private static bool Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float distance)
		{
			distance = 0f;
			Vector3 e1 = b - a;
			Vector3 e2 = c - a;
			Vector3 p = Cross(ray.direction, e2);
			float det = Dot(e1, p);
			if (Math.Abs(det) < 1e-9f)
			{
				return false;
			}
			Vector3 s = ray.origin - a;
			float u = Dot(s, p) / det;
			Vector3 q = Cross(s, e1);
			float v = Dot(ray.direction, q) / det;
			if (u < 0f || v < 0f || u + v > 1f)
			{
				return false;
			}
			distance = Dot(e2, q) / det;
			return true;
		}

		private static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		private static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}
}
