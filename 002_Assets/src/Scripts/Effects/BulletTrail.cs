/*
 * Moves a trail object toward pos at speed units per second once Launch is called. It destroys
 * itself when it comes within 0.35 units of that point, or two seconds after Start, whichever
 * happens first.
 */
using System.Collections;
using UnityEngine;

internal class BulletTrail : MonoBehaviour
{
	internal bool launched;

	internal bool hit;

	internal Vector3 pos;

	[SerializeField]
	internal float speed;

	private void Start()
	{
		// This timer also removes trails that are never launched or never reach pos.
		StartCoroutine(this.DestroySelf(2f));
	}

	private void Update()
	{
		if (this.launched && !this.hit)
		{
			this.FlyTowardsTarget();
		}
	}

	internal void FlyTowardsTarget()
	{
		// Each frame moves speed times deltaTime along the direction to pos; with speed 10 at 0.02
		// s per frame, that is 0.2 units.
		base.transform.position = (this.pos - base.transform.position).normalized * this.speed * Time.deltaTime + base.transform.position;
		base.transform.LookAt(this.pos);
		float distance = Vector3.Distance(base.transform.position, this.pos);
		// Setting hit stops further movement in Update during the frame before Destroy takes
		// effect.
		if (distance < 0.35f)
		{
			this.hit = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	internal void Launch()
	{
		this.launched = true;
	}

	internal IEnumerator DestroySelf(float wait)
	{
		yield return new WaitForSeconds(wait);
		UnityEngine.Object.Destroy(base.gameObject);
		yield return true;
	}
}
