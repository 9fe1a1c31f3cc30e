/*
 * Receives animation events and forwards them to the owner character: sound effects, voices,
 * starting the owner's Shot coroutine, and writing flags into owner.animFlag. The effect sound
 * methods return early while the mission screen is fading out. Every forwarding call is skipped
 * when owner is unset. abilityFlag keeps a counter per ability id. Ability raises it (capped at
 * 32), DecrementAbilityFlag lowers it, and the Reset methods clear it, so ability code can tell
 * how often an event fired during the current animation.
 */
using UnityEngine;

/// <summary>
/// アニメーションのイベントを受け取り、
/// 自身の設定によってSE再生などの振る舞いを再生する
/// </summary>
class AnimationEventReceiver : MonoBehaviour
{
    internal CombatCharacterData owner;  // アニメーションイベントを発したスクリプト
    internal short[] abilityFlag = new short[8]; // アビリティ時のアニメーション中、一度だけイベントを発生させるためのフラグ

	/// <summary>
	/// アニメーションイベントのAbility関数
	/// エフェクトはAbilityなので、ここから呼ばれる
	/// </summary>
	internal virtual void Ability(int id)
	{
		//AbilityFlagの処理回数を計上する
		if (abilityFlag[id] < 32)
		{
			//maxを設定する事で重複を管理する。
			abilityFlag[id]++;
		}
	}

	/// <summary>
	/// 全てのAbilityFlagを初期化する
	/// 新しく戦闘を始める時（召喚後）、最後の戦闘が終わった時（終了時）に使用
	/// </summary>
	internal virtual void ResetAbilityFlagAll()
	{
		for (int i = 0; i < abilityFlag.Length; i++)
			abilityFlag[i] = 0;
	}

    /// <summary>
    /// raid 対象アビリティフラグを初期化します
    /// </summary>
    internal virtual void ResetAbilityFlag(int id)
    {
        // id indexes the eight-slot array directly. Any id outside 0 to 7 throws
        // IndexOutOfRangeException here, as it does in Ability and DecrementAbilityFlag.
        this.abilityFlag[id] = 0;
    }

	// <summary>
	// 指定したabilityFlagを1減らす。
	// </summary>
	internal virtual void DecrementAbilityFlag(int id)
	{
		// Stops at zero, so the counter never goes negative. Together with the cap of 32 in
		// Ability, it stays between 0 and 32.
		if (abilityFlag[id] > 0)
		{
			--abilityFlag[id];
		}
	}

    internal virtual void PlaySE(string keyName)
    {
		// A null screen does not block the sound. Only an existing screen that is fading out
		// suppresses it.
		if (MissionController.Instance.screen != null && MissionController.Instance.screen.IsFadeOut())
			return;

        // PCが設定されていれば
        if (owner)
            SoundUtility.PlaySE(owner.gameObject, keyName);
    }

    internal virtual void PlayRandomSE(string key)
    {
        if (MissionController.Instance.screen != null && MissionController.Instance.screen.IsFadeOut())
            return;

        // ownerがPC判定して呼び出し
        if (owner)
            owner.PlayRandomSE(key);
    }

    internal virtual void PlayAttackSE()
    {
        if (MissionController.Instance.screen != null && MissionController.Instance.screen.IsFadeOut())
            return;

        // ownerがPC判定して呼び出し
        if (owner)
        {
			// Only an owner that carries a PlayerCharacterOnMission plays an attack sound, through
			// its override, such as the Ace's random pistol shot.
			PlayerCharacterOnMission pc = owner.GetComponent<PlayerCharacterOnMission>();
			if (pc != null)
				pc.PlayAttackSE();
        }
    }

    internal virtual void PlayRandomVoice(string key)
    {
        // PCが設定されていれば
        if (owner)
        {
            // Player-side owners replace any current voice (StopAndPlay). Enemies pick a random
            // NPC voice in Ignore mode. Neither voice method checks for fade-out.
            if (!owner.enemy_flag)
                SoundUtility.PlayVoice(owner.gameObject, key, SoundManager.PlayAudioMode.StopAndPlay);
            else
                SoundUtility.PlayRandomNpcVoice(owner.gameObject, key, SoundManager.PlayAudioMode.Ignore);
        }
    }

    internal virtual void PlayVoice(string key)
    {
		if (owner)
			SoundUtility.PlayVoice(owner.gameObject, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

#region アニメーションイベント定義

    internal virtual void NormalAttack()
    {
    }

    /// <summary>
    /// The coroutine is started on the owner, so it runs on the owner's component.
    /// </summary>
    internal virtual void Shoot()
    {
        // SendMessage("Shoot");はawake前に呼ばれてエラーが出る
        if (owner)
            owner.StartCoroutine(owner.Shot());
    }

    internal virtual void LookAtTarget(int flag)
    {
        // The int is stored as-is in the LOOK_AT_TARGET slot of owner.animFlag, for the owner's
        // code to read.
        if (owner)
            owner.animFlag[(int)CombatCharacterData.AddOnFrag.LOOK_AT_TARGET] = flag;
    }

    internal virtual void BreakingSight(int flag)
    {
        if (owner)
            owner.animFlag[(int)CombatCharacterData.AddOnFrag.BREAKING_SIGHT] = flag;
    }

    internal virtual void PlayFootSE()
    {
        // Footsteps play only when the owner reports IsPlayer, and they always use the same ground
        // key.
        if (owner && owner.IsPlayer())
            SoundUtility.PlaySE(owner.gameObject, "ENVIRONMENT_FOOTSTEP_GROUND_03");
    }
#endregion
}
