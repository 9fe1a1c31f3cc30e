/*
 * Forces the second ability while AbilityManager reports an ability sequence, and otherwise uses
 * base selection.
 */
using UnityEngine;

/// <summary>
/// コエルル戦闘用のアビリティコントローラクラス
/// </summary>
class Coeurl_AbilityController : EnemyAbilityController
{
	public Coeurl_AbilityController()
	{
		//基底クラスのコンストラクタが呼ばれます。
	}

	internal override Ability SelectAbility()
	{
		AbilityManager ani = AbilityManager.Instance;

		// This check skips availability and silence.
		if (ani.isInAbilitySequence)
		{
			preparedAbility = ABILITIES[1];
			return ABILITIES[1];
		}

		return base.SelectAbility();
	}
}
