using System;
using System.Reflection;
using RAIN.Core;

namespace RAIN.Action
{
	/// <summary>
	/// An action an agent runs over several frames: Start once, Execute each frame while it returns RUNNING,
	/// Stop when it ends or is interrupted. It reads and writes shared values through its ActionContext.
	/// </summary>
	public class Action
	{
		public enum ActionResult
		{
			SUCCESS,
			RUNNING,
			FAILURE
		}

		/// <summary>The name of the action (the class name for loaded custom actions).</summary>
		public string actionName;

		/// <summary>The values the action shares with the agent's other actions.</summary>
		public ActionContext actionContext;

		public Action()
		{
		}

		public virtual void SetActionContext(ActionContext context)
		{
			this.actionContext = context;
		}

		public virtual ActionResult Start(Agent agent, float deltaTime)
		{
			return ActionResult.SUCCESS;
		}

		public virtual ActionResult Execute(Agent agent, float deltaTime)
		{
			return ActionResult.SUCCESS;
		}

		public virtual ActionResult Stop(Agent agent, float deltaTime)
		{
			return ActionResult.SUCCESS;
		}

		/// <summary>
		/// Creates an instance of the action class with the given name (simple or full), or null if there is none.
		/// </summary>
		public static Action LoadActionInstance(string actionClassName)
		{
			Type type = FindActionType(actionClassName);
			if (type == null)
			{
				return null;
			}
			Action action = (Action)Activator.CreateInstance(type, true);
			if (string.IsNullOrEmpty(action.actionName))
			{
				action.actionName = type.Name;
			}
			return action;
		}

		internal static Type FindActionType(string actionClassName)
		{
			if (string.IsNullOrEmpty(actionClassName))
			{
				return null;
			}
			string name = actionClassName.Trim();
			Type found = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || t.IsAbstract || !typeof(Action).IsAssignableFrom(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
					{
						continue;
					}
					if (t.FullName == name)
					{
						return t;
					}
					if (found == null && t.Name == name)
					{
						found = t;
					}
				}
			}
			return found;
		}
	}
}
