// Stand-in for UnityEngine.Transform (Unity engine, not rebuilt): the hierarchy and real local/world
// position, rotation and scale maths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parentValue;
		private Vector3 localPositionValue = Vector3.zero;
		private Quaternion localRotationValue = Quaternion.identity;
		private Vector3 localScaleValue = Vector3.one;

		public bool hasChanged { get; set; }

		internal void SetLocal(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			this.localPositionValue = position;
			this.localRotationValue = rotation;
			this.localScaleValue = scale;
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return this.parentValue; }
			set { this.SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			this.SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this.parentValue)
			{
				return;
			}
			// (Unity refuses a parent that is the transform itself or one below it)
			for (Transform t = p; t != null; t = t.parentValue)
			{
				if (t == this)
				{
					return;
				}
			}
			Vector3 worldPosition = this.position;
			Quaternion worldRotation = this.rotation;
			Vector3 worldScale = this.lossyScale;
			bool wasActive = this.gameObject.activeInHierarchy;
			if (this.parentValue != null)
			{
				this.parentValue.children.Remove(this);
			}
			this.parentValue = null;
			if (p != null)
			{
				this.AttachTo(p);
			}
			if (worldPositionStays)
			{
				this.position = worldPosition;
				this.rotation = worldRotation;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				this.localScaleValue = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			this.hasChanged = true;
			if (!wasActive && this.gameObject.activeInHierarchy)
			{
				this.gameObject.ActivateTree();
			}
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		internal void AttachTo(Transform p)
		{
			this.parentValue = p;
			p.children.Add(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentValue != null)
				{
					t = t.parentValue;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.ToList().GetEnumerator();
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = t.children.FirstOrDefault(c => c.name == part);
				if (next == null && t.gameObject.isPlaceholder)
				{
					var child = new GameObject(part, t.gameObject.isAsset) { isPlaceholder = true };
					child.transform.AttachTo(t);
					next = child.transform;
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return this.Find(name);
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentValue)
			{
				if (t == p)
				{
					return true;
				}
			}
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform c in this.children.ToArray())
			{
				c.parent = null;
			}
		}

		public int GetSiblingIndex()
		{
			return this.parentValue == null ? 0 : this.parentValue.children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (this.parentValue == null)
			{
				return;
			}
			List<Transform> list = this.parentValue.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsFirstSibling()
		{
			this.SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			this.SetSiblingIndex(int.MaxValue);
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return this.localPositionValue; }
			set { this.localPositionValue = value; this.hasChanged = true; }
		}

		public Quaternion localRotation
		{
			get { return this.localRotationValue; }
			set { this.localRotationValue = Quaternion.Normalize(value); this.hasChanged = true; }
		}

		public Vector3 localScale
		{
			get { return this.localScaleValue; }
			set { this.localScaleValue = value; this.hasChanged = true; }
		}

		public Vector3 localEulerAngles
		{
			get { return this.localRotationValue.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return this.parentValue == null ? this.localPositionValue : this.parentValue.TransformPoint(this.localPositionValue); }
			set { this.localPosition = this.parentValue == null ? value : this.parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return this.parentValue == null ? this.localRotationValue : this.parentValue.rotation * this.localRotationValue; }
			set { this.localRotation = this.parentValue == null ? value : Quaternion.Inverse(this.parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = this.localScaleValue;
				return this.parentValue == null ? s : Vector3.Scale(this.parentValue.lossyScale, s);
			}
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
			set { this.rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return this.rotation * Vector3.right; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return this.rotation * Vector3.up; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(this.localPositionValue, this.localRotationValue, this.localScaleValue);
				return this.parentValue == null ? local : this.parentValue.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return this.localToWorldMatrix.inverse; }
		}

		// ---- conversions ----

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = this.localRotationValue * Vector3.Scale(this.localScaleValue, point) + this.localPositionValue;
			return this.parentValue == null ? p : this.parentValue.TransformPoint(p);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return this.TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = this.parentValue == null ? point : this.parentValue.InverseTransformPoint(point);
			p = Quaternion.Inverse(this.localRotationValue) * (p - this.localPositionValue);
			Vector3 s = this.localScaleValue;
			return new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return this.InverseTransformPoint(new Vector3(x, y, z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return this.rotation * direction;
		}

		public Vector3 TransformDirection(float x, float y, float z)
		{
			return this.TransformDirection(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(this.rotation) * direction;
		}

		public Vector3 InverseTransformDirection(float x, float y, float z)
		{
			return this.InverseTransformDirection(new Vector3(x, y, z));
		}

		public Vector3 TransformVector(Vector3 vector)
		{
			return this.TransformPoint(vector) - this.TransformPoint(Vector3.zero);
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			return this.InverseTransformPoint(vector) - this.InverseTransformPoint(Vector3.zero);
		}

		// ---- moving ----

		public void Translate(Vector3 translation)
		{
			this.Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			this.position += relativeTo == Space.World ? translation : this.TransformDirection(translation);
		}

		public void Translate(float x, float y, float z)
		{
			this.Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			this.Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			this.position += relativeTo == null ? translation : relativeTo.TransformDirection(translation);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			this.Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
			{
				this.localRotation = this.localRotationValue * q;
			}
			else
			{
				this.rotation = q * this.rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			this.Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? this.TransformDirection(axis) : axis);
			this.rotation = q * this.rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			this.position = point + q * (this.position - point);
			this.rotation = q * this.rotation;
		}

		public void LookAt(Transform target)
		{
			this.LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			this.LookAt(target.position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			this.LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - this.position;
			if (dir.sqrMagnitude > 0f)
			{
				this.rotation = Quaternion.LookRotation(dir, worldUp);
			}
		}
	}
}
