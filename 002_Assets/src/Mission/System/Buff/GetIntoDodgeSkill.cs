using UnityEngine;

/// <summary>
/// 回避スキル：回避が使えるようになる。DodgeIntervalTime は回避の間隔（アビリティの効果値1、秒）
/// </summary>
internal class GetIntoDodgeSkill : Buff
{
	/// <summary> 回避の間隔（秒）。クールタイムとは別 </summary>
	internal float DodgeIntervalTime
	{
		get { return EffectValue1; }
	}
}
