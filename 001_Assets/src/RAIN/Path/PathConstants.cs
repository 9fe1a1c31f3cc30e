/*
 * String constants, each starting with two underscores, that name path and movement settings:
 * close-enough distance and angle, face-before-move angle, waypoint graph, paths, move targets,
 * and the 3D movement and rotation flags.
 */
namespace RAIN.Path
{
	public static class PathConstants
	{
		public const string CLOSEENOUGHDISTANCE		= "__closeEnoughDistance";
		public const string CLOSEENOUGHANGLE		= "__closeEnoughAngle";
		public const string FACEBEFOREMOVEANGLE		= "__faceBeforeMoveAngle";
		public const string WAYPOINTPATHGRAPH		= "__waypointPathGraph";
		public const string PATHTOTARGET			= "__pathToTarget";
		public const string HIGHLEVELPATH			= "__highLevelPath";
		public const string PATHMOVETARGET			= "__pathMoveTarget";
		public const string AGENTMOVETARGET			= "__agentMoveTarget";
        public const string ALLOW3DMOVEMENT         = "__3DMovement";
        public const string ALLOW3DROTATION         = "__3DRotation";
	}
}
