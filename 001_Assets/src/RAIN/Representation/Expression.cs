namespace RAIN.Representation
{
	[System.Serializable]
	public class Expression
	{
	}
}
