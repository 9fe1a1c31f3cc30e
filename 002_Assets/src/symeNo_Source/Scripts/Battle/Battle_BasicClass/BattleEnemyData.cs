/*
 * Describes one enemy placement as enemy id, pop point and a repop flag, and loads its EnemyData
 * from the enemy database at construction and in AfterSetup.
 */
using System;
using UnityEngine;

[Serializable]
internal class BattleEnemyData : DataBasis
{
	internal readonly int id;

	internal readonly int pop_point;

	internal readonly Bool repop_flag;

	[NonSerialized]
	internal EnemyData enemyData;

	private BattleEnemyData()
	{
	}

	internal BattleEnemyData(int enemyId, int popPoint, Bool repopFlag)
	{
		this.id = enemyId;
		this.pop_point = popPoint;
		this.repop_flag = repopFlag;
		this.AfterSetup();
	}

	public override void AfterSetup()
	{
		this.enemyData = Database<EnemyDatabase, EnemyData>.Get(this.id);
	}
}
