using RAIN.Action;
using RAIN.Core;

namespace RAIN.BehaviorTrees
{
	/// <summary>A node that runs one child node (childNode) and may change what its result means.</summary>
	public abstract class BTDecoratorNode : BTNode
	{
		public const string NODETYPE = "decorator";

		/// <summary>The decorated node.</summary>
		public BTNode childNode;

		protected BTDecoratorNode(BTNode child) : base(null)
		{
			this.childNode = child;
			if (child != null)
			{
				this._children.Add(child);
			}
		}

		public override ActionResult Start(Agent agent, float deltaTime)
		{
			if (this.childNode == null)
			{
				return ActionResult.FAILURE;
			}
			return this.childNode.Start(agent, deltaTime);
		}

		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			if (this.childNode == null)
			{
				return ActionResult.FAILURE;
			}
			return this.childNode.Execute(agent, deltaTime);
		}

		public override ActionResult Stop(Agent agent, float deltaTime)
		{
			if (this.childNode == null)
			{
				return ActionResult.SUCCESS;
			}
			return this.childNode.Stop(agent, deltaTime);
		}
	}
}
