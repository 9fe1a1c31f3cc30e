/*
 * Forwards Unity trigger callbacks to the abstract Enter, Stay and Exit handlers and throttles
 * Stay. A Stay that runs makes the next Update push _stayDelayTimer ahead by persistenceTime minus
 * the frame time, or by _stayDelayMinimumLapse if that is larger. Later Stays are skipped while
 * the timer is positive, unless allowConstantUpdates is set.
 */
using UnityEngine;

namespace RAIN.Sensors
{
    public abstract class TriggerSensor : Sensor
    {
        protected bool allowConstantUpdates;
        protected float _stayDelayMinimumLapse;
        protected abstract void Enter(GameObject sensed);
        protected abstract void Stay(GameObject sensed);
        protected abstract void Exit(GameObject sensed);
        protected float _stayDelayTimer = -1.0f;
        private bool _operatingMode;

        protected TriggerSensor()
        {
        }

        public void Update()
        {
            if (_operatingMode)
            {
                _operatingMode = false;
                // With persistenceTime 0.5, frame time 0.02, minimum 0 and a timer of -1, the
                // timer becomes -0.52, is reset to 0.48, then falls to 0.46 below.
                _stayDelayTimer += Mathf.Max(persistenceTime - Time.deltaTime, _stayDelayMinimumLapse);
                if (_stayDelayTimer < 0.0f)
                {
                    _stayDelayTimer = Mathf.Max(persistenceTime - Time.deltaTime, _stayDelayMinimumLapse);
                }
            }

            _stayDelayTimer -= Time.deltaTime;
        }

        public void OnTriggerEnter(Collider sensedObject)
        {
            Enter(sensedObject.gameObject);
        }

        public void OnTriggerStay(Collider sensedObject)
        {
            if (!allowConstantUpdates && _stayDelayTimer > 0.0f)
            {
                return;
            }

            _operatingMode = true;
            Stay(sensedObject.gameObject);
        }

        public void OnTriggerExit(Collider sensedObject)
        {
            Exit(sensedObject.gameObject);
        }
    }
}
