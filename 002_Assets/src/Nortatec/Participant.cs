/*
 * Participant states numbered from one, so a zero value matches no named status.
 */
namespace Nortatec
{
	public enum ParticipantStatus
	{
		Invited = 1,
		Joined,
		Left,
		Declined
	}
}
