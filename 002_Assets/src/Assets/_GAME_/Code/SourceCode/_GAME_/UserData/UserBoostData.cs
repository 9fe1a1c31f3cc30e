// UserBoostData (missing from the first commit, written from its callers): a boost (exp, gill, class point)
// the player has running, as the server sends it in "user.boosts".
using System;

[Serializable]
internal sealed class UserBoostData : DataBasis
{
	internal UserBoostCategory category;
	internal int item_id;
	internal UnixTimeForServer ends_at;

	/// <summary>いま効いているか</summary>
	internal bool IsEnable
	{
		get { return this.ends_at != null && GameManager.ServerTime < this.ends_at.ToDateTime(); }
	}
}
