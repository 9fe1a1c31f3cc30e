// RAIN{indie} 1.x class written from its callers: the game's ability effects only alias it and its nested enum
// (using CParamDef / CParamType), so it holds no more than that.
namespace RAIN.BehaviorTrees
{
	public class BTCustomParameterDefinition
	{
		public enum CustomParameterType
		{
		}
	}
}
