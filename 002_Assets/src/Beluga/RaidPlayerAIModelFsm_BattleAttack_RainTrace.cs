/// <summary>
/// Raid version of the battle-attack FSM. It fills the state array with raid Idle, AbilityAttack
/// and AutoAttack states plus the mission LimitBreakAttack, SightAttack, CheckTarget and End
/// states. TransitionCheck first sends any state to CheckTarget when the target exists but is dead
/// and no attack animation is playing. From Idle or AutoAttack, character.state picks LimitBreak,
/// Ability or Sight attack, in that order. Otherwise Idle reporting the Idle value goes to
/// AutoAttack, and each attack state reporting its own value goes to CheckTarget. CheckTarget
/// reporting its own value goes to End.
/// </summary>
internal class RaidPlayerAIModelFsm_BattleAttack_RainTrace : MissionPlayerAIModelFsm_BattleAttack_RainTrace
{
	internal RaidPlayerAIModelFsm_BattleAttack_RainTrace(PlayerCharacterOnMission character)
		: base(character)
	{
	}

	// 使用する思考ルーチン配列作成
	protected override void CreateStateArray()
	{
		stateArray = new AIFsmState[(int)State.Num];

		stateArray[(int)State.Idle]             = new AIFsmState_RaidPlayer_BattleAttack_Idle(this.character);
		stateArray[(int)State.LimitBreakAttack] = new AIFsmState_MissionPlayer_BattleAttack_LimitBreakAttack(this.character);
		stateArray[(int)State.AbilityAttack]    = new AIFsmState_RaidPlayer_BattleAttack_AbilityAttack(this.character);
		stateArray[(int)State.SightAttack]      = new AIFsmState_MissionPlayer_BattleAttack_SightAttack(this.character);
		stateArray[(int)State.AutoAttack]       = new AIFsmState_RaidPlayer_BattleAttack_AutoAttack(this.character);
		stateArray[(int)State.CheckTarget]	    = new AIFsmState_MissionPlayer_BattleAttack_CheckTarget(this.character);
		stateArray[(int)State.End]              = new AIFsmState_Utility_End();
	}

	// 遷移チェック
	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		bool checkTarget = true;
		
		EnemyCommonData target = character.targetEnemy;
		if (target != null && target.alive == false && character.isPlayingAttackAnimation() == false)
		{
			checkTarget = false;
		}
		
		if (checkTarget == false)
		{
			TransitionState((int)State.CheckTarget);
			return;
		}
		
		switch ((State)currentState) {
		case State.Idle:
		case State.AutoAttack:
			// リミットブレイク
			if ( character.state == PlayerCharacterOnMission.PlayerState.LimitBreak ) {
				TransitionState((int)State.LimitBreakAttack);
				break;
			}

			// アビリティ
			if ( character.state == PlayerCharacterOnMission.PlayerState.PrepareAbility ) {
				TransitionState((int)State.AbilityAttack);
				break;
			}
			
			// 突破攻撃
			if ( character.state == PlayerCharacterOnMission.PlayerState.BreakingAttack ) {
				TransitionState((int)State.SightAttack);
				break;
			}
			if (currentState == (int)State.Idle && transitionValue == (int)State.Idle)
			{
				TransitionState((int)State.AutoAttack);// 自動攻撃
			}

			// 自動攻撃の終了遷移
			if ( currentState == (int)State.AutoAttack && transitionValue == (int)State.AutoAttack ) {
				TransitionState((int)State.CheckTarget);
			}
			break;
		case State.LimitBreakAttack:
			// リミットブレイク攻撃の終了遷移
			if ( transitionValue == (int)State.LimitBreakAttack ) {
				TransitionState((int)State.CheckTarget);
			}
			break;
		case State.AbilityAttack:
			// アビリティ攻撃の終了遷移
			if ( transitionValue == (int)State.AbilityAttack ) {
				TransitionState((int)State.CheckTarget);
			}
			break;
		case State.SightAttack:
			// 突破攻撃の終了遷移
			if ( transitionValue == (int)State.SightAttack ) {
				TransitionState((int)State.CheckTarget);
			}
			break;
		case State.CheckTarget:// ターゲットチェック
			if (transitionValue == (int)State.CheckTarget)
			{
				TransitionState((int)State.End);// 終了
			}
			break;
		}
	}

	internal override string DebugLogText()
	{
		string log = base.DebugLogText();
		return "--RaidPlayerAIModelFsm_BattleAttack_RainTrace--\n" + log;
	}
}
