/*
 * Picks this enemy's next ability from its HP compared with a percentage threshold taken from the
 * first ability's VARIABLE_2. SetAbilities must run first, because it loads the limited use count
 * from VARIABLE_1. Each pick is stored in preparedAbility and also returned. Damaged makes the
 * first ability likelier while HP stays under the threshold.
 */
using UnityEngine;

/// <summary>
/// バクダンイワのアビリティコントローラ
/// </summary>
class Bomb_AbilityController : EnemyAbilityController
{
	int enlargement_count;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Bomb_AbilityController()
	{
		//基底クラスのコンストラクタが呼ばれます。
	}

	/// <summary>
	/// アビリティをセットします。
	/// </summary>
	internal override void SetAbilities(bool isPlayer = false)
	{
		base.SetAbilities(false);
		// Until this runs, the count stays 0, so ability 0 is never chosen.
		enlargement_count = ABILITIES[0].VARIABLE_1;
	}

	/// <summary>
	/// ランダムにアビリティを選択する
	/// </summary>
	internal override Ability SelectAbility()
	{

		// For example, HP_MAX 200 and VARIABLE_2 30 give a threshold of 60, so HP 59 enters this
		// branch.
		if (thisEnemy.attribute.HP < thisEnemy.attribute.HP_MAX * (ABILITIES[0].VARIABLE_2 / 100f)) {
			//HPがしきい値以下
			if(enlargement_count > 0) {
				//肥大化可能
				if(ABILITIES[0].available){
					if(!IsSilence() || !ABILITIES[0].silence_enable){
						// Random.Range with ints yields 0 to 99, so a preference of p gives a p%
						// chance.
						if (Random.Range (0, 100) < ABILITY_PREFERENCES [0]) {
							enlargement_count --;
							preparedAbility = ABILITIES [0];
							return ABILITIES [0];
						}
					}
				}
            if (ABILITIES[2].available)
            {
				if(!IsSilence() || !ABILITIES[2].silence_enable){
					if (Random.Range (0, 100) < ABILITY_PREFERENCES [2]) {
						preparedAbility = ABILITIES [2];
						return ABILITIES [2];
					}
				}
			}

            // Ability 3 has no roll, so it is the fallback when the others fail.
            if (ABILITIES[3].available)
            {
				if(!IsSilence() || !ABILITIES[3].silence_enable){
					preparedAbility = ABILITIES [3];
					return ABILITIES [3];
				}
			}
			}else{
				// Once the count is used up, only ability 1 is tried here, with no fallback to 2
				// or 3.
				if(ABILITIES[1].available){
					if(!IsSilence() || !ABILITIES[1].silence_enable){
						preparedAbility = ABILITIES[1];
						return ABILITIES[1];
					}
				}
			}
		
		}else{
            if (ABILITIES[2].available)
            {
				if(!IsSilence() || !ABILITIES[2].silence_enable){
					if (Random.Range (0, 100) < ABILITY_PREFERENCES [2]) {
						preparedAbility = ABILITIES [2];
						return ABILITIES [2];
					}
				}
			}

            if (ABILITIES[3].available)
            {
				if(!IsSilence() || !ABILITIES[3].silence_enable){
					preparedAbility = ABILITIES [3];
					return ABILITIES [3];
				}
			}
		}

		// Reached when availability or silence blocks every candidate.
		return null;
	}

    internal void Damaged()
    {
        if (thisEnemy.attribute.HP < thisEnemy.attribute.HP_MAX * (ABILITIES[0].VARIABLE_2 / 100f))
        {
            // The preference grows with no cap; at 100 or more, the roll always succeeds.
            ABILITY_PREFERENCES[0] += 15;
        }
    }
}
