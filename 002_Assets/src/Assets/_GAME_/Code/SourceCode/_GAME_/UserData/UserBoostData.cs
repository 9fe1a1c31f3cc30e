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
