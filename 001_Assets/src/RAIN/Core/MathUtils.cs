using UnityEngine;

namespace RAIN.Core
{
	public static class MathUtils
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>A random number in [0, 1).</summary>
		public static float RandomFloat()
		{
			lock (random)
			{
				return (float)random.NextDouble();
			}
		}

		public static Vector3 NegateVector(Vector3 v)
		{
			return new Vector3(-v.x, -v.y, -v.z);
		}

		/// <summary>The opposite turn of Euler angles (degrees), wrapped to (-180, 180].</summary>
		public static Vector3 NegateAngles(Vector3 angles)
		{
			return WrapAngles(NegateVector(angles));
		}

		/// <summary>The opposite turn of an axis (x, y, z) and angle (w): the same angle about the reversed axis.</summary>
		public static Vector4 NegateAngleAxis(Vector4 angleAxis)
		{
			return new Vector4(-angleAxis.x, -angleAxis.y, -angleAxis.z, angleAxis.w);
		}

		/// <summary>An angle in degrees brought into (-180, 180].</summary>
		public static float WrapAngle(float angle)
		{
			float a = angle % 360f;
			if (a > 180f)
			{
				a -= 360f;
			}
			else if (a <= -180f)
			{
				a += 360f;
			}
			return a;
		}

		public static Vector3 WrapAngles(Vector3 angles)
		{
			return new Vector3(WrapAngle(angles.x), WrapAngle(angles.y), WrapAngle(angles.z));
		}

		/// <summary>The Euler orientation (degrees) of the agent looking at the target, keeping the agent's roll.</summary>
		public static Vector3 GetLookAtVector(Kinematic agent, Kinematic target)
		{
			return GetLookAtVector(agent.Position, target.Position, agent.Orientation.z);
		}

		/// <summary>The Euler orientation (degrees, in [0, 360)) looking from one position to another, with the given roll.</summary>
		public static Vector3 GetLookAtVector(Vector3 fromPosition, Vector3 toPosition, float roll)
		{
			Vector3 d = toPosition - fromPosition;
			float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
			float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			float pitch = -Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg;
			return new Vector3(Mathf.Repeat(pitch, 360f), Mathf.Repeat(yaw, 360f), roll);
		}

		/// <summary>1 when the target direction lies to the right of forward about up, -1 to the left, 0 ahead or behind.</summary>
		public static float AngleDir(Vector3 forward, Vector3 targetDirection, Vector3 up)
		{
			Vector3 perpendicular = Vector3.Cross(forward, targetDirection);
			float direction = Vector3.Dot(perpendicular, up);
			if (direction > 0f)
			{
				return 1f;
			}
			if (direction < 0f)
			{
				return -1f;
			}
			return 0f;
		}
	}
}
