// RAIN{indie} 1.x class written from its callers: BTNode only declares a precondition of this type and nothing
// reads it, so it holds nothing.
namespace RAIN.Representation
{
	[System.Serializable]
	public class Expression
	{
	}
}
