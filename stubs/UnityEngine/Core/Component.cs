// Stand-in for UnityEngine.Component and Behaviour (Unity engine, not rebuilt): a component on a GameObject,
// forwarding the usual look-ups and messages to it; Behaviour carries enabled and the Awake/OnEnable/Start order.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject
		{
			get { return this.gameObjectValue; }
		}

		public Transform transform
		{
			get { return this.gameObjectValue == null ? null : this.gameObjectValue.transform; }
		}

		public override string name
		{
			get { return this.gameObjectValue == null ? base.name : this.gameObjectValue.name; }
			set
			{
				if (this.gameObjectValue != null)
				{
					this.gameObjectValue.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}

		// Unity 4's shortcut properties
		public Animation animation
		{
			get { return this.GetComponent<Animation>(); }
		}

		public Renderer renderer
		{
			get { return this.GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return this.GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return this.GetComponent<Camera>(); }
		}

		public Light light
		{
			get { return this.GetComponent<Light>(); }
		}

		public Rigidbody2D rigidbody2D
		{
			get { return this.GetComponent<Rigidbody2D>(); }
		}

		public string tag
		{
			get { return this.gameObject.tag; }
			set { this.gameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return this.gameObject.tag == tag;
		}

		public Component GetComponent(Type type)
		{
			return this.gameObject.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return this.gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return this.gameObject.GetComponent(type);
		}

		public Component[] GetComponents(Type type)
		{
			return this.gameObject.GetComponents(type);
		}

		public T[] GetComponents<T>()
		{
			return this.gameObject.GetComponents<T>();
		}

		public void GetComponents<T>(List<T> results)
		{
			this.gameObject.GetComponents(results);
		}

		public Component GetComponentInChildren(Type type)
		{
			return this.gameObject.GetComponentInChildren(type);
		}

		public T GetComponentInChildren<T>()
		{
			return this.gameObject.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return this.gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return this.gameObject.GetComponentsInChildren(type);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return this.gameObject.GetComponentsInChildren(type, includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return this.gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			this.gameObject.GetComponentsInChildren(includeInactive, results);
		}

		public Component GetComponentInParent(Type type)
		{
			return this.gameObject.GetComponentInParent(type);
		}

		public T GetComponentInParent<T>()
		{
			return this.gameObject.GetComponentInParent<T>();
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			return this.gameObject.GetComponentsInParent(type, includeInactive);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return this.gameObject.GetComponentsInParent<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			this.gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			this.gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			this.gameObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			this.gameObject.SendMessage(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			this.gameObject.SendMessageUpwards(methodName, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			this.gameObject.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			this.gameObject.BroadcastMessage(methodName, parameter);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			this.gameObject.BroadcastMessage(methodName, parameter, options);
		}

		internal override void DestroyNow()
		{
			if (this is Transform)
			{
				Object.DestroyImmediate(this.gameObject);
				return;
			}
			this.DestroyComponent(true);
		}

		internal virtual void DestroyComponent(bool detach)
		{
			if (this.destroyed)
			{
				return;
			}
			this.destroyed = true;
			if (detach && this.gameObjectValue != null)
			{
				this.gameObjectValue.components.Remove(this);
			}
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;
		internal bool awoken;
		internal bool started;
		internal bool onEnableCalled;

		public bool enabled
		{
			get { return this.enabledValue; }
			set
			{
				if (this.enabledValue == value)
				{
					return;
				}
				this.enabledValue = value;
				if (this.gameObject != null && this.gameObject.activeInHierarchy && this.awoken)
				{
					if (value)
					{
						this.CallEnable();
					}
					else
					{
						this.CallDisable();
					}
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return this.enabledValue && this.gameObject != null && this.gameObject.activeInHierarchy; }
		}

		internal void OnBecameActive()
		{
			if (!this.awoken)
			{
				this.awoken = true;
				// a placeholder's blank references are filled one level more as it wakes (each level fills as it wakes in turn,
				// down to the deepest placeholder level)
				if (this.gameObject.isPlaceholder)
				{
					Resources.FillPlaceholders(this, this.gameObject.FillsPlaceholders ? 1 : 0);
				}
				EngineLoop.Register(this);
				EngineLoop.CallMessage(this, "Awake");
			}
			if (this.enabledValue && !this.destroyed && this.gameObject.activeInHierarchy)
			{
				this.CallEnable();
			}
		}

		internal void OnBecameInactive()
		{
			if (this.awoken && this.enabledValue)
			{
				this.CallDisable();
			}
			(this as MonoBehaviour)?.StopAllCoroutines();
		}

		private void CallEnable()
		{
			if (this.onEnableCalled)
			{
				return;
			}
			this.onEnableCalled = true;
			EngineLoop.CallMessage(this, "OnEnable");
		}

		private void CallDisable()
		{
			if (!this.onEnableCalled)
			{
				return;
			}
			this.onEnableCalled = false;
			EngineLoop.CallMessage(this, "OnDisable");
		}

		internal override void DestroyComponent(bool detach)
		{
			if (this.destroyed)
			{
				return;
			}
			if (detach && this.gameObject != null && this.gameObject.activeInHierarchy)
			{
				this.CallDisable();
			}
			(this as MonoBehaviour)?.StopAllCoroutines();
			if (this.awoken)
			{
				EngineLoop.CallMessage(this, "OnDestroy");
			}
			base.DestroyComponent(detach);
		}
	}
}
