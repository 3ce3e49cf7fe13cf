// Stand-in for the engine (UnityEngine): cameras, box colliders, raycasts, character and nav-agent movement,
// rigid bodies. Not the engine; see README.md. Only box colliders are hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fov = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.scene)
					if (go.tag == "MainCamera" && go.activeInHierarchy && !go.dead && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float TanHalf { get { return (float)Math.Tan(fov * Math.PI / 360.0); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>A perspective projection from the camera's transform, its vertical fov and the screen size.</summary>
		public Ray ScreenPointToRay(Vector3 screen)
		{
			float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
			Vector3 dir = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * dir);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			if (Math.Abs(p.z) < 1e-6f) p.z = 1e-6f;
			return new Vector3((p.x / (p.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (p.y / (p.z * TanHalf) + 1) / 2 * Screen.height, p.z);
		}
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>A box given by its centre and size in its object's space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>The distance along the ray to the box, or -1: a ray that starts inside does not hit it.</summary>
		internal float Intersect(Ray ray)
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (ray.origin - transform.position) - center, d = inv * ray.direction;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { size.x / 2, size.y / 2, size.z / 2 };
			if (Math.Abs(o.x) <= hh[0] && Math.Abs(o.y) <= hh[1] && Math.Abs(o.z) <= hh[2]) return -1;
			float tmin = 0, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-8f)
				{
					if (Math.Abs(oo[i]) > hh[i]) return -1;
					continue;
				}
				float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin <= tmax ? tmin : -1;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		/// <summary>Against the box colliders of active objects in the mask's layers; the nearest hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in Host.scene)
			{
				if (!go.activeInHierarchy || go.dead || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.enabled) continue;
					float t = box.Intersect(ray);
					if (t >= 0 && t <= distance && t < best)
					{
						best = t;
						hit.collider = box; hit.distance = t; hit.point = ray.GetPoint(t);
					}
				}
			}
			return hit.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
		{
			return Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end), DefaultRaycastLayers);
		}
	}

	/// <summary>Moves its object; it stands on the box below it and is grounded there.</summary>
	public class CharacterController : Component
	{
		public float height = 2f;

		public bool isGrounded { get { return Physics.Raycast(transform.position, Vector3.down, height / 2 + 0.01f); } }

		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position;
			RaycastHit hit;
			if (motion.y < 0 && Physics.Raycast(new Ray(p, Vector3.down), out hit, height / 2 - motion.y, Physics.DefaultRaycastLayers))
				motion.y = Math.Min(0, hit.point.y + height / 2 - p.y);
			transform.position = p + motion;
		}
	}

	/// <summary>Moves its object straight towards the destination at its speed each frame until stopped.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		[NonSerialized] bool going;
		[NonSerialized] Vector3 target;
		[NonSerialized] bool hasTarget;

		public Vector3 destination
		{
			get { return hasTarget ? target : transform.position; }
			set { SetDestination(value); }
		}
		public bool SetDestination(Vector3 position) { target = position; hasTarget = true; going = true; return true; }
		public void Stop() { going = false; }

		internal override void Tick(float dt)
		{
			if (!going || !enabled) return;
			Vector3 to = target - transform.position;
			float step = speed * dt;
			transform.position = to.magnitude <= step ? target : transform.position + to.normalized * step;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool useGravity = true;
		public Vector3 velocity;

		/// <summary>A force over one physics step (0.02 s) sets the body moving.</summary>
		public void AddForce(Vector3 force) { velocity = velocity + force * (0.02f / mass); }

		internal override void Tick(float dt)
		{
			if (useGravity) velocity.y -= 9.81f * dt;
			transform.position = transform.position + velocity * dt;
		}
	}
}
