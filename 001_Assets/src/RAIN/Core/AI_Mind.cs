using RAIN.Action;
using RAIN.BehaviorTrees;
using RAIN.Belief;
using RAIN.Ontology;
using RAIN.Sensors;
using System.Collections.Generic;
using UnityEngine;

namespace RAIN.Core
{
    /// <summary>
    /// A class to provide the basic non-agent-specific mental support.
    /// 
    /// Mind classes are basically containers that are used to quickly change between different behavior scenarios.
    /// Many mind "scenarios" can be written for a given agent, each "scenario" with its own type of brain
    /// to handle a particular aspect of the agent's state. Each one of these mind scenarios can be quickly changed
    /// by simply swapping the current mind.
    /// </summary>
    [System.Serializable]
    public abstract class Mind : RAINComponent
    {
        /// <summary>
        /// Sensors that the agent has attached to it in its hierarchy.
        /// </summary>
        protected Sensor[] sensors;

        /// <summary>
        /// Initialize this mind with a set of default parameters.
        /// </summary>
        public abstract void Init(Agent agent);

        /// <summary>
        /// Start the AI system including seeding behaviors.
        /// </summary>
        public abstract void StartAI(Agent agent);

        /// <summary>
        /// Calculate any changes in our thinking, followed by our actions.
        /// Generally the AI should sense the environment, think about that information
        /// calculate how to act and then act.
        /// </summary>
        public abstract void Think(Agent agent, float deltaTime);

        /// <summary>
        /// Calculate any changes in our thinking, followed by our actions.
        /// Generally the AI should sense the environment, think about that information
        /// calculate how to act and then act.
        /// </summary>
        public abstract void Act(Agent agent, float deltaTime);

        /// <summary>
        /// The action context used by this mind.
        /// </summary>
        public ActionContext actionContext = new ActionContext();

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected Mind()
        {
        }

        /// <summary>
        /// Load the sensors in the agent's avatar. These sensors are the ones that we attached the symbols to as well.
        /// </summary>
        protected void LoadSensors(Agent agent)
        {
            if (agent == null || agent.Avatar == null) return;

            //Load the sensor list
            sensors = agent.Avatar.GetComponentsInChildren<Sensor>(true);
        }

        public Sensor GetSensor(string name)
        {
            return FindSensor(name);
        }

        /// <summary>
        /// Find the first sensor matching the name requested.
        /// </summary>
        internal Sensor FindSensor(string name)
        {
            if (sensors == null) return null;

            foreach (Sensor sensor in sensors)
            {
                if (sensor != null && sensor.gameObject.name == name)
                {
                    return sensor;
                }
            }
            return null;
        }

        /// <summary>
        /// This adds a symbol to all of this agents sensors that may be affected by the message.
        /// For example if you are using an eyesight sensor, you might call this with "weapon"
        /// whenever a weapon appears that the agent might be interested in. The sensor will then
        /// check that symbol against it's entities and if it finds one will be pushed to the AI
        /// for processing.
        /// </summary>
        /// <param name="symbol">The symbol associated with the object we are interested in.</param>
        public virtual void GainInterestIn(string symbol)
        {
            if (sensors == null) return;

            for (int i = 0; i < sensors.Length; i++)
            {
                Sensor sensor = sensors[i];
                if (sensor != null)
                {
                    sensor.AddFocus(symbol);
                }
            }
        }

        /// <summary>
        /// This removes a symbol from all of this agents sensors that may be affected by the message.
        /// For example if you are using an eyesight sensor, you might call this with "weapon"
        /// whenever the weapon goes away that the agent might be interested in. The sensor will cease
        /// to add knowledge about the "weapon" object.
        /// </summary>
        /// <param name="symbol">The symbol associated with the object we are no longer interested in.</param>
        public virtual void LoseInterestIn(string symbol)
        {
            if (sensors == null) return;

            for (int i = 0; i < sensors.Length; i++)
            {
                Sensor sensor = sensors[i];
                if (sensor != null)
                {
                    sensor.LoseFocus(symbol);
                }
            }
        }

        /// <summary>
        /// This overrides all other symbols in all of this agents sensors that may be affected by the message.
        /// For example if you are using an eyesight sensor, you might call this with "weapon"
        /// whenever a weapon appears that the agent might be interested in. ALL other sensor symbols
        /// will be removed.
        /// </summary>
        /// <param name="symbol">The single symbol associated with the object we are interested in.</param>
        public virtual void ConcentrateOn(string symbol)
        {
            if (sensors == null) return;

            for (int i = 0; i < sensors.Length; i++)
            {
                Sensor sensor = sensors[i];
                if (sensor != null)
                {
                    sensor.FocusOn(symbol);
                }
            }
        }

        /// <summary>
        /// This allows the AI's senses to run around and collect the most recent information.
        /// </summary>
        public virtual void Sense()
        {
            if (sensors == null) return;

            for (int i = 0; i < sensors.Length; i++)
            {
                Sensor sensor = sensors[i];
                if (sensor != null)
                {
                    sensor.Sense();
                }
            }
        }

        /// <summary>
        /// This resets the beliefs of all of the AI's senses.
        /// </summary>
        public virtual void BeginSense()
        {
            if (sensors == null) return;

            for (int i = 0; i < sensors.Length; i++) 
            {
                Sensor sensor = sensors[i];
                if (sensor != null)
                {
                    sensor.Reset();
                }
            }
        }

        /// <summary>
        /// Return a list of game objects that match a given aspect.
        /// </summary>
        /// <param name="symbol">The aspect we are looking for.</param>
        /// <param name="aspects">The objects that match the aspect.</param>
        public virtual void GetAllObjectsWithAspect(string symbol, out GameObject[] aspects)
        {
            List<GameObject> objects = new List<GameObject>();

            //Default the returns to null
            aspects = null;

            //If the sensor collection is null - then we can't return any
            if (sensors == null) return;

            //Go through all of the sensors looking for something with our aspect
            for (int i = 0; i < sensors.Length; i++) 
            {
                Sensor sensor = sensors[i];
                if (sensor == null || !sensor.enabled) continue;

                //Get the belief list from the sensor for this symbol - null for the list means it didn't find this symbol
                List<Belief.Belief> beliefs = sensor.GetBeliefs(symbol);
                if (beliefs != null) 
                {
                    //Go through the beliefs
                    for (int j = 0; j < beliefs.Count; j++) {
                        if (beliefs[j] == null) continue;

                        //Get the entity for the belief
                        Entity entity = beliefs[j].GetEntity();
                        if (entity != null) 
                        {
                            Decoration[] decs = entity.GetAllDecorations();
                            //Go through all of the decorations looking for our aspect
                            if (decs != null) 
                            {
                                for (int k = 0; k < decs.Length; k++) 
                                {
                                    if (decs[k] == null) continue;

                                    //If the decoration's aspect has a matching name, add it if we don't already have it
                                    if (decs[k].aspect != null && decs[k].aspect.aspectName == symbol)
                                    {
                                        if (!objects.Contains(decs[k].gameObject)) {
                                            objects.Add(decs[k].gameObject);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            //Finally put our answer into the container that requested it.
            aspects = objects.ToArray();
        }

        /// <summary>
        /// Returns the first object with the matching aspect, while going through the sensors sequentially.
        /// </summary>
        public virtual void GetObjectWithAspect(string symbol, out GameObject aspectObject)
        {
            //Default to null so we know if we found one
            aspectObject = null;

            //If no sensors are in the list, just return
            if (sensors == null) return;

            //Go through all of the sensors looking for something with our aspect
            for (int i = 0; i < sensors.Length; i++) 
            {
                Sensor sensor = sensors[i];
                if (sensor == null || !sensor.enabled) continue;

                //Get the belief list from the sensor for this symbol - null for the list means it didn't find this symbol
                List<Belief.Belief> beliefs = sensor.GetBeliefsWithSymbol(symbol);
                if (beliefs != null && beliefs.Count > 0)
                {
                    if (beliefs[0] != null)
                    {
                        Entity entity = beliefs[0].GetEntity();
                        if (entity != null) 
                        {
                            Decoration[] decs = entity.GetAllDecorations();
                            //Go through all of the decorations looking for one whose aspect has a matching name
                            if (decs != null) {
                                for (int k = 0; k < decs.Length; k++) {
                                    if (decs[k] == null) continue;
                                    if (decs[k].aspect != null && decs[k].aspect.aspectName == symbol) {
                                        aspectObject = decs[k].gameObject;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
