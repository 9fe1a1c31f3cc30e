using RAIN.Ontology;
using UnityEngine;

namespace RAIN.Belief
{
	public class Belief
	{
		/// <summary>The object sensed.</summary>
		public GameObject beliefObject;

		/// <summary>How long the belief holds after it was last confirmed, in seconds.</summary>
		public float expiration;

		private float expiresAt;

		public Belief(GameObject beliefObject, float expiration)
		{
			this.beliefObject = beliefObject;
			this.expiration = expiration;
			UpdateExpiration();
		}

		/// <summary>Confirms the belief: it holds for its expiration time from now.</summary>
		public void UpdateExpiration()
		{
			this.expiresAt = Time.time + this.expiration;
		}

		public bool IsExpired()
		{
			return this.beliefObject == null || Time.time > this.expiresAt;
		}

		/// <summary>The Entity of the object sensed, or null.</summary>
		public Entity Entity()
		{
			return this.beliefObject == null ? null : this.beliefObject.GetComponent<Entity>();
		}

		public Entity GetEntity()
		{
			return Entity();
		}
	}
}
