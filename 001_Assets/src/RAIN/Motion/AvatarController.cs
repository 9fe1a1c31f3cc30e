/*
 * Base for avatar controllers: in the shown subclasses the three abstract steps read the avatar
 * into the agent, advance the agent's motion, and write it back, while controllerType selects
 * whether position, orientation or both take part.
 */
using UnityEngine;
using RAIN.Core;

// *******************************************************************************
// Abstract class for avatar controllers
// *******************************************************************************

namespace RAIN.Motion
{
	public abstract class AvatarController : RAINComponent
	{
		
		public enum enumControllerType
		{
			MoveController,
			LookController,
			MoveLookController,
			CustomController
		}
		
		public enumControllerType controllerType = enumControllerType.MoveLookController;
	
		protected AvatarController()
		{
		}
		
		public abstract void UpdateFromAvatar(Agent agent, float deltaTime);
		
		public abstract void CalculatePhysics(Agent agent, float deltaTime);
		
		public abstract void ApplyPhysicsToAvatar(Agent agent, float deltaTime);
	}
}
