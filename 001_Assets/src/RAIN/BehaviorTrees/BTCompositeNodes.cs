using RAIN.Action;
using RAIN.Core;

namespace RAIN.BehaviorTrees
{
	/// <summary>A leaf node running an action (a RAIN.Action.Action such as the game's custom actions).</summary>
	public class BTActionNode : BTNode
	{
		public const string NODETYPE = "action";

		public RAIN.Action.Action action;

		public BTActionNode(string nodeName, RAIN.Action.Action action) : base(nodeName)
		{
			this.action = action;
		}

		public override void SetActionContext(ActionContext context)
		{
			base.SetActionContext(context);
			if (this.action != null)
			{
				this.action.SetActionContext(this.actionContext);
			}
		}

		public override void GetActiveNodes(System.Collections.Generic.List<BTNode> nodeList)
		{
			nodeList.Add(this);
		}

		public override ActionResult Start(Agent agent, float deltaTime)
		{
			return this.action == null ? ActionResult.FAILURE : this.action.Start(agent, deltaTime);
		}

		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			return this.action == null ? ActionResult.FAILURE : this.action.Execute(agent, deltaTime);
		}

		public override ActionResult Stop(Agent agent, float deltaTime)
		{
			return this.action == null ? ActionResult.SUCCESS : this.action.Stop(agent, deltaTime);
		}
	}

	/// <summary>
	/// Runs its children one after the other while they succeed: FAILURE as soon as one fails, SUCCESS when all
	/// have succeeded (BTSelector: the other way round).
	/// </summary>
	public class BTSequencer : BTNode
	{
		public const string NODETYPE = "sequencer";

		protected ActionResult continueOn = ActionResult.SUCCESS;
		private int current = -1;

		public BTSequencer(string nodeName) : base(nodeName)
		{
		}

		public override bool IsContainer
		{
			get { return true; }
		}

		public override void GetActiveNodes(System.Collections.Generic.List<BTNode> nodeList)
		{
			if (this.current >= 0 && this.current < this._children.Count)
			{
				this._children[this.current].GetActiveNodes(nodeList);
			}
		}

		public override ActionResult Start(Agent agent, float deltaTime)
		{
			this.current = 0;
			if (this._children.Count == 0)
			{
				return this.continueOn;
			}
			this._children[0].Start(agent, deltaTime);
			return ActionResult.RUNNING;
		}

		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			while (this.current >= 0 && this.current < this._children.Count)
			{
				BTNode child = this._children[this.current];
				ActionResult result = child.Execute(agent, deltaTime);
				if (result == ActionResult.RUNNING)
				{
					return ActionResult.RUNNING;
				}
				child.Stop(agent, deltaTime);
				this.current++;
				if (result != this.continueOn)
				{
					this.current = -1;
					return result;
				}
				if (this.current < this._children.Count)
				{
					this._children[this.current].Start(agent, deltaTime);
				}
			}
			this.current = -1;
			return this.continueOn;
		}

		public override ActionResult Stop(Agent agent, float deltaTime)
		{
			if (this.current >= 0 && this.current < this._children.Count)
			{
				this._children[this.current].Stop(agent, deltaTime);
			}
			this.current = -1;
			return ActionResult.SUCCESS;
		}
	}

	/// <summary>Runs its children one after the other until one succeeds: SUCCESS then, FAILURE if none does.</summary>
	public class BTSelector : BTSequencer
	{
		new public const string NODETYPE = "selector";

		public BTSelector(string nodeName) : base(nodeName)
		{
			this.continueOn = ActionResult.FAILURE;
		}
	}
}
