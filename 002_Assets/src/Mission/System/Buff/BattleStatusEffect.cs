using UnityEngine;

/// <summary>
/// Buff と Debuff に共通の部分。キャラクターのGameObjectに付くコンポーネントで、
/// CharacterBuffManagerが種類ごとに一つ持つ。効果時間が過ぎるか、終了要求で外れる。
/// 効果そのものは、CombatAttributes、Damage、AI などが Intensity を読んで掛ける。
/// </summary>
internal abstract class BattleStatusEffect : MonoBehaviour
{
	/// <summary> 強さ（多くは％） </summary>
	internal int Intensity;

	/// <summary> 効果時間（秒）。0以下は無期限（終了要求か除去まで） </summary>
	internal float Duration;

	/// <summary> 付与からの経過時間 </summary>
	internal float ElapsedTime;

	/// <summary> アビリティの効果値1,2（Ability.VARIABLE_1,2） </summary>
	internal float EffectValue1;
	internal float EffectValue2;

	/// <summary> 付与されたキャラクター </summary>
	protected CombatCharacterData owner;

	protected bool forceEndRequested;
	private bool ended;

	/// <summary> 有効か（終了していない） </summary>
	internal bool IsEnable
	{
		get { return !ended; }
	}

	/// <summary> 残り時間（無期限は -1） </summary>
	internal float RemainingTime
	{
		get { return Duration > 0f ? Mathf.Max(0f, Duration - ElapsedTime) : -1f; }
	}

	/// <summary>
	/// 付与（CharacterBuffManagerから）
	/// </summary>
	protected void Attach(CombatCharacterData owner, int intensity, float duration)
	{
		this.owner = owner;
		Intensity = intensity;
		Duration = duration;
		ElapsedTime = 0f;
		forceEndRequested = false;
		ended = false;
		OnAttach();
	}

	/// <summary>
	/// 同じ種類が重ねて付与された：強さは強い方、時間は掛け直し
	/// </summary>
	internal void Overwrite(int intensity, float duration)
	{
		Intensity = Mathf.Max(Intensity, intensity);
		Duration = duration;
		ElapsedTime = 0f;
		forceEndRequested = false;
	}

	/// <summary>
	/// EffectValue1,2を設定
	/// </summary>
	internal void SetupAbilityParam(Ability ability)
	{
		if (ability != null)
		{
			EffectValue1 = ability.VARIABLE_1;
			EffectValue2 = ability.VARIABLE_2;
		}
	}

	/// <summary>
	/// 強制終了要求：次のUpdateで外れる
	/// </summary>
	internal void ForceEndRequest()
	{
		forceEndRequested = true;
	}

	internal virtual void Update()
	{
		if (ended || owner == null)
		{
			return;
		}
		if (!forceEndRequested && IsPaused())
		{
			return;
		}

		ElapsedTime += Time.deltaTime;
		if (!forceEndRequested)
		{
			OnUpdate(Time.deltaTime);
		}

		if (forceEndRequested || (Duration > 0f && ElapsedTime >= Duration))
		{
			// 除去はキャラクター経由（アイコンも外れる）
			DetachFromOwner();
		}
	}

	/// <summary>
	/// 除去（CharacterBuffManagerから）
	/// </summary>
	internal void Detach()
	{
		if (!ended)
		{
			ended = true;
			OnDetach();
		}
		Destroy(this);
	}

	/// <summary> 種類ごとにキャラクターから外す </summary>
	protected abstract void DetachFromOwner();

	/// <summary> 付与時 </summary>
	protected virtual void OnAttach()
	{
	}

	/// <summary> 毎フレーム（効果中） </summary>
	protected virtual void OnUpdate(float deltaTime)
	{
	}

	/// <summary> 除去時 </summary>
	protected virtual void OnDetach()
	{
	}

	protected static bool IsPaused()
	{
		MissionController mission = MissionController.Instance;
		return mission != null && mission.isPause;
	}
}
