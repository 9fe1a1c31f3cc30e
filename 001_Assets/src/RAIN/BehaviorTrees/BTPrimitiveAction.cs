/*
 * Short string identifiers for the primitive behavior tree node types: move, animate, detect,
 * audio, assign and debug, plus Mecanim variants for movement, parameters and IK.
 */
namespace RAIN.BehaviorTrees
{
	public static class BTPrimitiveAction
	{
		public const string MOVEPRIMITIVENODETYPE		= "move";
		public const string ANIMATIONPRIMITIVENODETYPE	= "animate";
		public const string DETECTPRIMITIVENODETYPE		= "detect";
		public const string AUDIOPRIMITIVENODETYPE		= "audio";
		public const string ASSIGNPRIMITIVENODETYPE		= "assign";
        public const string DEBUGPRIMITIVENODETYPE      = "debug";
        public const string MECANIMMOVEPRIMITIVENODETYPE = "mecmove";
        public const string MECANIMPARAMETERPRIMITIVENODETYPE = "mecparam";
        public const string MECANIMIKPRIMITIVENODETYPE  = "mecik";
	}
}
