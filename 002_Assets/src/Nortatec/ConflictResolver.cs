/*
 * Delegate that merges local and remote byte data kept under a state key into one result.
 */
namespace Nortatec
{
	public delegate byte[] ConflictsResolver(int stateKey, byte[] local, byte[] remote);
}
