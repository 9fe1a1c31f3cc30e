/*
 * Each LateUpdate, copies chosen parts of the target's transform onto this object with offsets.
 * The useType bits select position (1), rotation (2) and scale (4), so 5 copies position and
 * scale. The rotation offset is applied after the target's rotation, and the scale offset is
 * added.
 */
using UnityEngine;

public sealed class CopyTransformParam : MonoBehaviour
{
	public enum USE_TYPE
	{
		POSITION,
		ROTATE,
		SCALE
	}

	[SerializeField]
	public Transform target;

	[SerializeField]
	public int useType;

	[SerializeField]
	public Vector3 posOffset;

	[SerializeField]
	public Vector3 rotOffset;

	[SerializeField]
	public Vector3 scaleOffset;

	void LateUpdate()
	{
		// With no target, nothing is copied.
		if (this.target == null)
		{
			return;
		}

		if ((this.useType & (1 << (int)USE_TYPE.POSITION)) != 0)
		{
			this.transform.position = this.target.position + this.posOffset;
		}

		if ((this.useType & (1 << (int)USE_TYPE.ROTATE)) != 0)
		{
			this.transform.rotation = this.target.rotation * Quaternion.Euler(this.rotOffset);
		}

		if ((this.useType & (1 << (int)USE_TYPE.SCALE)) != 0)
		{
			this.transform.localScale = this.target.localScale + this.scaleOffset;
		}
	}

	/// <summary>
	/// Draws a yellow 0.2-unit cube at this object while it is selected in the editor.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(this.transform.position, new Vector3(0.2f, 0.2f, 0.2f));
	}
}
