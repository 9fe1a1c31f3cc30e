using System;

using UnityEngine;

namespace RAIN.Core
{
    /// <summary>
    /// An entity that exists now, has physical extents and whose being can be computed.
    /// </summary>
    [System.Serializable]
    public class PhysicalEntity
    {
        #region General members

        /// <summary>
        /// The kinemativ related to this physical entity.
        /// </summary>
        protected Kinematic kinematic;
        public Kinematic Kinematic
        {
            get { return kinematic; }
            set { kinematic = value; }
        }

        /// <summary>
        /// The collider related to this physical entity.
        /// </summary>
        protected Collider collider;
        public Collider Collider
        {
            get { return collider; }
            set { collider = value; }
        }

        /// <summary>
        /// The collision radius related to this physical entity.
        /// </summary>
        protected float radius;
        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        #endregion

        #region Constructor
        public PhysicalEntity()
        {
            // The kinematic is created here, so Kinematic is non-null after construction unless
            // the setter later assigns null. Collider starts null and Radius starts at 0 until
            // they are assigned.
            kinematic = new Kinematic();
        }
        #endregion
    }
}
