using UnityEngine;

/// <summary>
/// リミットブレイクのボタン. ゲージが溜まると押せる.
/// NGUI の OnClick で押される.
/// </summary>
internal class LimitBreakButton : MonoBehaviour
{
	internal PlayerCharacterOnMission owner;
	private UISprite[] sprites;

	internal void Setup(PlayerCharacterOnMission player)
	{
		owner = player;
		sprites = GetComponentsInChildren<UISprite>();
		gameObject.SetActive(true);
	}

	private LimitBreak GetLimitBreak()
	{
		if (owner == null || owner.attribute == null)
		{
			return null;
		}
		return owner.attribute.limitBreak;
	}

	private void Update()
	{
		LimitBreak limitBreak = GetLimitBreak();
		bool ready = limitBreak != null && limitBreak.canBreakLimit();
		if (sprites != null)
		{
			foreach (UISprite sprite in sprites)
			{
				if (sprite != null)
				{
					sprite.color = ready ? Color.white : Color.gray;
				}
			}
		}
	}

	private void OnClick()
	{
		LimitBreak limitBreak = GetLimitBreak();
		if (limitBreak != null && limitBreak.canBreakLimit() && owner.isUseSpecialAttack(false, true) && owner.targetEnemy != null)
		{
			limitBreak.BreakLimit();
			// リミットブレイクのアビリティを用意し、AI の LimitBreakAttack が発動する
			AbilityManager.Instance.isInLimitBreakSequence = true;
			owner.ability.abilityTarget = owner.targetEnemy.attribute;
			owner.ability.PrepareLimitBreak();
			owner.SetState(PlayerCharacterOnMission.PlayerState.LimitBreak);
		}
	}
}
