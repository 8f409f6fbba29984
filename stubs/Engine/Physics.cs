// Stands in for Unity physics: rigidbodies move by their velocity under gravity; there is no
// collision detection (the host delivers OnTriggerEnter/OnCollisionEnter with SendMessage).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; private set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>No world to hit: always false.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		// One fixed step: every live, non-kinematic body.
		internal static void Step(float dt)
		{
			foreach(GameObject go in Host.objects.ToArray())
				if(go.live)
					foreach(Rigidbody rb in go.GetComponents<Rigidbody>())
						if(!rb.isKinematic)
						{
							if(rb.useGravity) rb.velocity += gravity * dt;
							rb.transform.position += rb.velocity * dt;
						}
		}
	}
}
