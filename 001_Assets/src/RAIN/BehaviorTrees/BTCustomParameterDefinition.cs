namespace RAIN.BehaviorTrees
{
	public class BTCustomParameterDefinition
	{
		public enum CustomParameterType
		{
		}
	}
}
