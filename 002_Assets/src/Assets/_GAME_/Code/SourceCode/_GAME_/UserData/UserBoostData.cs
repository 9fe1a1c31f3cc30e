// UserBoostData (missing from the first commit, written from its callers): a boost (exp, gill, class point)
// the player has running, as the server sends it in "user.boosts": its rate (factor) and when it ends.
using System;

[Serializable]
internal sealed class UserBoostData : DataBasis
{
	internal UserBoostCategory category;
	internal int item_id;
	internal float factor;
	internal UnixTimeForServer effect_end_at;

	/// <summary>いま効いているか</summary>
	internal bool IsEnable
	{
		get { return this.effect_end_at != null && GameManager.ServerTime < this.effect_end_at.ToDateTime(); }
	}
}
