using System.Collections.Generic;

/// <summary>
/// まとめ指定のバフ（BattleMultiBuffType）を個々のバフに開く
/// </summary>
internal static class BattleBuffTypeExtensions
{
	internal static BattleBuffType[] GetBuffTypes(this BattleMultiBuffType multiBuffType)
	{
		List<BattleBuffType> list = new List<BattleBuffType>();
		switch (multiBuffType)
		{
		case BattleMultiBuffType.BuffAll:
			for (BattleBuffType type = 0; type < BattleBuffType.LimitValue; type++)
			{
				list.Add(type);
			}
			break;
		}
		return list.ToArray();
	}
}

/// <summary>
/// まとめ指定のデバフ（BattleMultiDebuffType）を個々のデバフに開く
/// </summary>
internal static class BattleDebuffTypeExtensions
{
	internal static BattleDebuffType[] GetDebuffTypes(this BattleMultiDebuffType multiDebuffType)
	{
		List<BattleDebuffType> list = new List<BattleDebuffType>();
		switch (multiDebuffType)
		{
		case BattleMultiDebuffType.DebuffAll:
			for (BattleDebuffType type = 0; type < BattleDebuffType.LimitValue; type++)
			{
				list.Add(type);
			}
			break;
		case BattleMultiDebuffType.DebuffMarboroStinkyAttack:
			// マルボロの臭い息：いくつもの状態異常をまとめて
			list.Add(BattleDebuffType.Blind);
			list.Add(BattleDebuffType.Paralyze);
			list.Add(BattleDebuffType.Silence);
			list.Add(BattleDebuffType.Slow);
			list.Add(BattleDebuffType.Poison);
			list.Add(BattleDebuffType.Sleep);
			break;
		}
		return list.ToArray();
	}
}
