// Stand-in for the Unity engine (not rebuilt): plain physics. A collider is a box the size of its
// transform's localScale around its position; the main camera is orthographic.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		internal bool Overlaps(Collider other)
		{
			Vector3 d = transform.position - other.transform.position;
			Vector3 reach = (transform.localScale + other.transform.localScale) * 0.5f;
			return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
		}

		// Distance along the ray to this box, by the slab method.
		internal bool Cast(Ray ray, out float distance)
		{
			float near = 0f, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				float lo = transform.position[i] - transform.localScale[i] / 2, hi = lo + transform.localScale[i];
				if (Math.Abs(d) < 1e-6f)
				{
					if (o < lo || o > hi)
						near = float.MaxValue;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public class ControllerColliderHit
	{
		public Transform transform;
	}

	// Keeps its transform on the ground plane y = 0 and reports the solid colliders it ends up in.
	public class CharacterController : Collider
	{
		public bool isGrounded;

		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			isGrounded = p.y <= 0f;
			if (isGrounded)
				p.y = 0f;
			transform.position = p;
			foreach (Collider c in Physics.Active().Where(c => c != this && !c.isTrigger && Overlaps(c)))
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { transform = c.transform });
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude > 0f && away.magnitude < explosionRadius)
				velocity = velocity + away * (explosionForce * Time.deltaTime / away.magnitude);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static List<Collider> Active()
		{
			return UnityEngine.Object.FindObjectsOfType<Collider>().ToList();
		}

		// The nearest active collider that the ray meets within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Active())
				if (c.Cast(ray, out float d) && d <= best)
				{
					best = d;
					hitInfo.transform = c.transform;
					hitInfo.point = ray.origin + ray.direction * d;
				}
			return hitInfo.transform != null;
		}

		// Moves the bodies, then sends OnTriggerEnter and OnTriggerExit to both sides of each pair,
		// one of them a trigger, that came to overlap or parted.
		internal static void Step()
		{
			foreach (Rigidbody body in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
				body.transform.position += body.velocity * Time.deltaTime;
			List<Collider> all = Active();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j]))
						now.Add(Tuple.Create(all[i], all[j]));
			foreach (Tuple<Collider, Collider> pair in touching.Except(now).ToList())
				Send("OnTriggerExit", pair);
			foreach (Tuple<Collider, Collider> pair in now.Except(touching).ToList())
				Send("OnTriggerEnter", pair);
			touching = now;
		}

		static void Send(string message, Tuple<Collider, Collider> pair)
		{
			pair.Item1.gameObject.SendMessage(message, pair.Item2);
			pair.Item2.gameObject.SendMessage(message, pair.Item1);
		}
	}

	public class Camera : Behaviour
	{
		public float pixelWidth = 320f, pixelHeight = 480f, unitsPerPixel = 0.25f;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		// Offset from the screen's centre along the camera's right and up axes, pointing forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 offset = new Vector3((position.x - pixelWidth / 2) * unitsPerPixel, (position.y - pixelHeight / 2) * unitsPerPixel, 0f);
			return new Ray(transform.position + transform.rotation * offset, transform.rotation * new Vector3(0f, 0f, 1f));
		}

		internal bool Sees(Vector3 point)
		{
			Vector3 d = point - transform.position;
			return Math.Abs(Vector3.Dot(d, transform.rotation * new Vector3(1f, 0f, 0f))) <= pixelWidth * unitsPerPixel / 2
				&& Math.Abs(Vector3.Dot(d, transform.rotation * new Vector3(0f, 1f, 0f))) <= pixelHeight * unitsPerPixel / 2;
		}
	}
}
