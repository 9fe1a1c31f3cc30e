/// <summary>
/// Holds two integer constants: ecx is -1 and ecy is 1.
/// </summary>
internal static class TutorialDefinition
{
	internal const int ecx = -1;
	internal const int ecy = 1;
}
