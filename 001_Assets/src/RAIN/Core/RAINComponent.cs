using UnityEngine;

namespace RAIN.Core
{
    /// <summary>
    /// Base class for the components of the AI system. In the editor it records the type of the component.
    /// </summary>
    public abstract class RAINComponent : MonoBehaviour
    {
        /// <summary>
        /// The type name of the component, recorded while running in the editor.
        /// </summary>
        [HideInInspector]
        public string rainVersionString;

        /// <summary>
        /// Called when the component is reset in the editor.
        /// </summary>
        public virtual void Reset()
        {
            if (Application.isEditor)
            {
                // The runtime type is recorded, so a subclass stores its own name rather than
                // RAINComponent. Outside the editor the field keeps whatever value was serialized.
                rainVersionString = GetType().ToString();
            }
        }

        /// <summary>
        /// Called when the component wakes up.
        /// </summary>
        public virtual void Awake()
        {
            if (Application.isEditor)
            {
                // The same recording is repeated on Awake, so components that were never reset in
                // the editor also get the field filled.
                rainVersionString = GetType().ToString();
            }
        }
    }
}
