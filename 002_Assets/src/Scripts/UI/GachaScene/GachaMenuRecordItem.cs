/*
 * Adds a level text, the current and maximum levels and an ability cost to the base record item
 * and exposes them through overridden properties. The base-signature Init passes null and zeros,
 * so values from an earlier Init never carry over.
 */
using UnityEngine;

sealed class GachaMenuRecordItem : MenuRecordItemBase
{
	string strLvPerMax = null;
	int levelNow = 0;
	int levelMax = 0;
	int abilityCost = 0;

	internal override string StrLvPerMax { get { return strLvPerMax; } }
	internal override int LevelNow { get { return levelNow; } }
	internal override int LevelMax { get { return levelMax; } }
	internal override int AbilityCost { get { return abilityCost; } }

	internal override void Init(DataBasis data, UnityEngine.GameObject objTarget, bool reqItemIconSet)
	{
		Init(data, objTarget, reqItemIconSet, null, 0, 0, 0);
	}

	internal void Init(DataBasis data, GameObject objTarget, bool reqItemIconSet, string strLvPerMax, int levelNow, int levelMax, int abilityCost)
	{
		base.Init(data, objTarget, reqItemIconSet);
		this.strLvPerMax = strLvPerMax;
		this.levelNow = levelNow;
		this.levelMax = levelMax;
		this.abilityCost = abilityCost;
	}
}
