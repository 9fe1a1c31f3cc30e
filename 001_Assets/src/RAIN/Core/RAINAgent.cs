using UnityEngine;

using RAIN.Core;
using RAIN.Motion;

namespace RAIN.Core
{
    using AvatarController = RAIN.Motion.AvatarController; // the game's global AvatarController would hide RAIN's
    [AddComponentMenu("RAIN/Core/RAINAgent")]
    public class RAINAgent : RAINComponent
    {
        #region Public members
        /// <summary>
        /// The avatar for the AI. This should be a game object that contains the visual 
        /// representation of this AI. By default this is the same game object as this
        /// component is attached to.
        /// </summary>
        public GameObject avatar;

        /// <summary>
        /// The mind for the AI, which contains the AI's core.
        /// </summary>
        public Mind mind;

        /// <summary>
        /// The maximum speed for the agent.
        /// </summary>
        public float maxSpeed = 1.0f;

        /// <summary>
        /// The maximum acceleration for the agent.
        /// </summary>
        public float maxAcceleration = 1.0f;

        /// <summary>
        /// The maximum rotation rate for the agent.
        /// </summary>
        public float maxRotationRate = 180.0f;

        /// <summary>
        /// The maximum angular acceleration for the agent.
        /// </summary>
        public float maxAngularAcceleration = 90.0f;

        /// <summary>
        /// The maximum height the agent can easily step up to.
        /// </summary>
        public float stepUpHeight = 0.5f;

        /// <summary>
        /// Determines if the max velocity and max acceleration is also applied on the Y axis.
        /// </summary>
        public bool ApplyMaxToYAxis;
        #endregion

        #region Local members
        /// <summary>
        /// The avatar controller handler that manages low level avatar movement.
        /// </summary>
        private AvatarController avatarController;

        /// <summary>
        /// The core of the agent.
        /// </summary>
        private Agent rainAgent;
        public Agent Agent {
            get { return rainAgent; }
        }
        #endregion

        #region Component lifecycle
        /// <summary>
        /// Initialize all internal references when the AI starts up.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            //Setup the agent
            SetupAgent();
        }

        /// <summary>
        /// A sequential initialization method used to account for dependencies.
        /// </summary>
        public void Start()
        {
            //Seed our AI
            ResetAI();
        }

        /// <summary>
        /// The sequential update method that calculates AI and movement.
        /// </summary>
        public void Update()
        {
            //Update properties in the agent
            rainAgent.Kinematic.MaxSpeed = maxSpeed;
            rainAgent.Kinematic.MaxAcceleration = maxAcceleration;
            rainAgent.Kinematic.MaxRotationRate = maxRotationRate;
            rainAgent.Kinematic.MaxAngularAcceleration = maxAngularAcceleration;
            rainAgent.Kinematic.StepUpHeight = stepUpHeight;
            rainAgent.Kinematic.MaxAppliesToY = ApplyMaxToYAxis;

            //Update the agent in the controller, then update the kinematic
            if (avatarController != null && avatarController.enabled)
            {
                avatarController.UpdateFromAvatar( rainAgent, Time.deltaTime );
                doAgentUpdate = true;
            }
        }

        private bool doAgentUpdate = false;

        /// <summary>
        /// The post update method that resolves the agent and any changes it may have made.
        /// </summary>
        public void LateUpdate()
        {
            //If we issued update changes, calculate the physics
            if (doAgentUpdate)
            {
                //Perform the standard AI calculations
                rainAgent.Think( Time.deltaTime );
                rainAgent.Act( Time.deltaTime );

                //Calculate physics
                if (avatarController != null && avatarController.enabled)
                {
                    avatarController.CalculatePhysics(rainAgent, Time.deltaTime);
                    avatarController.ApplyPhysicsToAvatar(rainAgent, Time.deltaTime);
                }
            }
            doAgentUpdate = false;
        }

        /// <summary>
        /// Automatically assign required components based on a supplied game object that represents the
        /// graphical part of the AI.
        /// </summary>
        public void AdaptToParent()
        {
            AdaptToParent(gameObject);
        }

        /// <summary>
        /// Assign required components based on a supplied game object that represents the
        /// graphical part of the AI.
        /// </summary>
        private void AdaptToParent(GameObject obj)
        {
            avatar = obj;

            EnsureMindOnObject(obj);
            EnsureAvatarControllerOnObject(obj);
            EnsureSensorOnObject(obj);
            EnsurePathManagerOnObject(obj);
            EnsureObstacleDetectionOnObject(obj);

            //Startup the AI
            Start();
        }
        #endregion

        #region Internal RAIN machinery
        private void SetupAgent()
        {
            //Get the avatar controller
            avatarController = gameObject.GetComponent<AvatarController>();

            //Default the avatar to this game object
            if (avatar == null)
            {
                avatar = gameObject;
            }

            //Create the agent core
            if (rainAgent == null)
            {
                rainAgent = new Agent(avatar, mind);
            }

            rainAgent.Init();
        }

        private void ResetAI()
        {
            if (rainAgent == null) return;

            //Initialize properties on the agent
            rainAgent.Kinematic.MaxSpeed = maxSpeed;
            rainAgent.Kinematic.MaxAcceleration = maxAcceleration;
            rainAgent.Kinematic.MaxRotationRate = maxRotationRate;
            rainAgent.Kinematic.MaxAngularAcceleration = maxAngularAcceleration;
            rainAgent.Kinematic.StepUpHeight = stepUpHeight;
            rainAgent.Kinematic.MaxAppliesToY = ApplyMaxToYAxis;
            rainAgent.Kinematic.Position = avatar.transform.position;
            rainAgent.Kinematic.Orientation = avatar.transform.rotation.eulerAngles;

            //Init the agent
            rainAgent.StartAI();
        }

        #endregion

        #region Setup methods
        private void EnsureAvatarControllerOnObject(GameObject obj)
        {
            if (avatarController == null)
            {
                AvatarController controller = obj.GetComponent<AvatarController>();
                if (controller != null)
                {
                    avatarController = controller;
                    return;
                }

                CharacterController cccontroller = obj.GetComponent<CharacterController>();
                if (cccontroller != null)
                {
                    avatarController = obj.AddComponent<AICharacterController>();
                    return;
                }

                avatarController = obj.AddComponent<AIKinematicController>();
            }
        }

        private void EnsureMindOnObject(GameObject obj)
        {
            Mind foundMind = obj.GetComponentInChildren<Mind>();
            if (foundMind == null)
            {
                GameObject loadMind = new GameObject("Mind");
                loadMind.transform.position = obj.transform.position;
                loadMind.transform.rotation = obj.transform.rotation;
                loadMind.transform.parent = obj.transform;

                mind = loadMind.AddComponent<RAIN.Minds.BehaviorTreeMind>();
            }
            else
            {
                mind = foundMind;
            }
        }

        private void EnsureSensorOnObject(GameObject obj)
        {
            Sensors.Sensor foundSensor = obj.GetComponentInChildren<Sensors.Sensor>();
            if (foundSensor == null)
            {
                GameObject loadSensor = new GameObject("Sensor");

                loadSensor.layer = obj.layer;
                loadSensor.transform.position = obj.transform.position;
                loadSensor.transform.rotation = obj.transform.rotation;
                loadSensor.transform.parent = obj.transform;

                Sensors.ExpandingBoxSensor sensor = loadSensor.AddComponent<Sensors.ExpandingBoxSensor>();
                sensor.maxSize = new Vector3(50, 10, 50);
                sensor.minSize = new Vector3(1, 1, 1);
                sensor.expandRate = new Vector3(30, 2, 30);
                sensor.persistenceTime = 5.0f;
                sensor.sensations.Add(new Ontology.Sensation("sight"));

                BoxCollider boxcollider = loadSensor.GetComponent<BoxCollider>();
                if (boxcollider != null)
                {
                    boxcollider.isTrigger = true;
                    boxcollider.size = sensor.minSize;
                }

                Rigidbody rb = loadSensor.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.useGravity = false;
                    rb.isKinematic = true;
                }
            }
        }
        private void EnsurePathManagerOnObject(GameObject obj)
        {
            //Add the primary path related components for RAIN
            RAIN.Path.PathManager pathManager = obj.GetComponentInChildren<RAIN.Path.PathManager>();
            if (pathManager == null)
            {
                GameObject loadObj = new GameObject("Path Manager");

                loadObj.transform.position = obj.transform.position;
                loadObj.transform.rotation = obj.transform.rotation;
                loadObj.transform.parent = obj.transform;

                pathManager = loadObj.AddComponent<RAIN.Path.RAINPathManager>();
            }
        }
        private void EnsureObstacleDetectionOnObject(GameObject obj)
        {
            Sensors.ObstacleAvoidanceCollider oc = obj.GetComponentInChildren<Sensors.ObstacleAvoidanceCollider>();
            if (oc == null)
            {
                GameObject loadObj = new GameObject("Obstacle Avoidance Collider");

                loadObj.layer = obj.layer;
                loadObj.transform.position = obj.transform.position;
                loadObj.transform.rotation = obj.transform.rotation;
                loadObj.transform.parent = obj.transform;

                oc = loadObj.AddComponent<Sensors.SphereObstacleAvoidanceCollider>();

                SphereCollider sphereCollider = loadObj.GetComponent<SphereCollider>();
                if (sphereCollider != null)
                {
                    sphereCollider.isTrigger = true;
                    sphereCollider.radius = 1;
                }

                Rigidbody rb = loadObj.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.useGravity = false;
                    rb.isKinematic = true;
                }
            }
        }
        #endregion
    }
}
