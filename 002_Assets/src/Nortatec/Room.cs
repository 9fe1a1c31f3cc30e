/*
 * Room states, listed from inviting through auto-matching and connecting to active.
 */
namespace Nortatec
{
	public enum RoomStatus
	{
		Inviting,
		AutoMatching,
		Connecting,
		Active
	}
}
