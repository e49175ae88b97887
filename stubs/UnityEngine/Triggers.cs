// Part of the engine stand-in for Unity (Unity does not run here): trigger events, the only physics the game relies on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// After FixedUpdate, two enabled sphere or box colliders on active objects, one of them a trigger and one of their
	/// objects with a Rigidbody, that begin to overlap send OnTriggerEnter(other) to each one's scripts, and OnTriggerExit
	/// when they part. Sizes are taken from the objects' world scale; boxes are taken unrotated.
	/// </summary>
	internal static class Triggers
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Step()
		{
			List<Collider> all = Engine.SceneGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.OfType<Collider>().Where(c => c.enabled && !c.destroyed && (c is SphereCollider || c is BoxCollider)).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.go != b.go && (a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Overlap(a, b))
						now.Add((a, b));
				}
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach (var (a, b) in now.Where(p => !before.Contains(p))) Tell(a, b, "OnTriggerEnter");
			foreach (var (a, b) in before.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed)) Tell(a, b, "OnTriggerExit");
		}

		internal static void Reset() => touching.Clear();

		static void Tell(Collider a, Collider b, string message)
		{
			Engine.Send(a.go, message, b);
			Engine.Send(b.go, message, a);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is BoxCollider && b is SphereCollider) return Overlap(b, a);
			Vector3 ca = a.transform.position, cb = b.transform.position;
			if (a is SphereCollider sa)
			{
				float ra = Radius(sa);
				if (b is SphereCollider sb) return Vector3.Distance(ca, cb) <= ra + Radius(sb);
				Vector3 h = Half((BoxCollider)b);
				var nearest = new Vector3(Mathf.Clamp(ca.x, cb.x - h.x, cb.x + h.x), Mathf.Clamp(ca.y, cb.y - h.y, cb.y + h.y), Mathf.Clamp(ca.z, cb.z - h.z, cb.z + h.z));
				return Vector3.Distance(ca, nearest) <= ra;
			}
			Vector3 ha = Half((BoxCollider)a), hb = Half((BoxCollider)b);
			return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
		}

		static float Radius(SphereCollider s)
		{
			Vector3 scale = s.transform.lossyScale;
			return s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
		}

		static Vector3 Half(BoxCollider b)
		{
			Vector3 size = Vector3.Scale(b.transform.lossyScale, b.size);
			return new Vector3(Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2);
		}
	}
}
