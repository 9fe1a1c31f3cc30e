/*
 * AIController is a switchable base: Update passes the frame time to the overridable AIUpdate only
 * while Enable is true, and otherwise does nothing.
 */
using UnityEngine;

internal class AIController
{
	private bool enable = true;

	internal bool Enable
	{
		get
		{
			return enable;
		}
		set
		{
			enable = value;
		}
	}

	internal virtual void Initialize()
	{
	}

	internal void Update(float deltaTime)
	{
		if (enable)
		{
			AIUpdate(deltaTime);
		}
	}

	protected virtual void AIUpdate(float deltaTime)
	{
	}

	internal virtual string DebugLogText()
	{
		return string.Empty;
	}
}
