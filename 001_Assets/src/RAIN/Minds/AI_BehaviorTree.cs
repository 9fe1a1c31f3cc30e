using RAIN.Action;
using RAIN.BehaviorTrees;
using RAIN.Core;
using UnityEngine;

namespace RAIN.Minds
{
    /// <summary>
    /// A mind that can run a behavior tree. Mind classes in RAIN are essentially containers for scenario-specific
    /// behavior trees that are used to quickly change between different behavior scenarios. Many mind "scenarios" can be 
    /// written for a given agent, each "scenario" with its own type of brain to handle a particular aspect of the agent's 
    /// state. Each one of these mind scenarios can be quickly changed by simply swapping the current mind with another one.
    /// </summary>
    [System.Serializable]
    [AddComponentMenu("RAIN/Minds/BehaviorTreeMind")]
    public class BehaviorTreeMind : Mind
    {
        /// <summary>
        /// The file that was loaded that contains the behavior tree.
        /// </summary>
        public string behaviorTreeFilename = "";

        /// <summary>
        /// The root name specified with the file that contains the roots of the behavior tree.
        /// </summary>
        public string rootName;

        /// <summary>
        /// The root of the behavior tree, actually an instance of a Selector node.
        /// </summary>
        [System.NonSerialized]
        [HideInInspector]
        protected BTNode root;

        /// <summary>
        /// Boolean to know if we have started the behavior tree.
        /// </summary>
        [System.NonSerialized]
        [HideInInspector]
        protected bool started = false;

        /// <summary>
        /// Initialize the mind, and load it's sensors.
        /// </summary>
        public override void Init(Agent agent)
        {
            actionContext = new ActionContext();

            LoadSensors(agent);
        }

        /// <summary>
        /// Start the behaviors in the mind
        /// </summary>
        public override void StartAI(Agent agent)
        {
            if (behaviorTreeFilename != null)
            {
                // Only a null filename skips loading. An empty name is still appended to the fixed
                // folder path and handed to BTLoader.
                LoadBehaviorTree(agent, "Assets/AI/Resources/BehaviorTrees/" + behaviorTreeFilename, rootName);
            }
        }

        /// <summary>
        /// Let AI think about things.
        /// </summary>
        public override void Think(Agent agent, float deltaTime)
        {
        }

        /// <summary>
        /// Let AI act by running the behavior tree.
        /// </summary>
        public override void Act(Agent agent, float deltaTime)
        {
            if (root != null)
            {
                // Start runs once before the first Execute. After any result other than RUNNING
                // the tree is stopped and the flag cleared, so the next Act starts it again from
                // the beginning.
                if (!started)
                {
                    root.Start(agent, deltaTime);
                    started = true;
                }

                Action.Action.ActionResult result = root.Execute(agent, deltaTime);
                if (result != Action.Action.ActionResult.RUNNING)
                {
                    root.Stop(agent, deltaTime);
                    started = false;
                }
            }
        }

        /// <summary>
        /// Load a behavior tree from a path and attach it to this mind.
        /// </summary>
        public virtual void LoadBehaviorTree(Agent agent, string filename, string rootName)
        {
            // The current tree is stopped before root is replaced, while the old tree is still
            // reachable.
            Reset(agent);
            root = BTLoader.Load(filename, rootName, agent.actionContext);
            // If the loader returns null, root stays null and Act does nothing.
            if (root != null) root.SetActionContext(agent.actionContext);
        }
        /// <summary>
        /// Reset the mind. If the behavior tree is running, it gets stopped and the mind relinquishes control.
        /// </summary>
        public void Reset(Agent agent)
        {
            // Stop is sent only to a started tree, so a tree never receives Stop without a
            // matching Start. The delta time is 0 because this is not driven by a frame.
            if (root != null && started) root.Stop(agent, 0);
            started = false;
        }

        /// <summary>
        /// Set a specific behavior tree node to the behavior tree.
        /// </summary>
        public void SetBehavior(Agent agent, BTNode node)
        {
            // The running tree is stopped before the swap. The new node starts fresh on the next
            // Act because started is now false.
            Reset(agent);
            root = node;
            if (root != null) root.SetActionContext(agent.actionContext);
        }
    }
}
