using UnityEngine;

internal class InvokeActionAbilityIcon : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteIcon;

	private Ability ability;

	/// <summary>発動されたか</summary>
	internal bool IsInvoked { get; private set; }

	/// <summary>ability のアイコンとして depth に出す</summary>
	internal void Setup(Ability ability, int depth)
	{
		this.ability = ability;
		IsInvoked = false;
		if (spriteIcon != null)
		{
			if (ability != null && ability.icon != null)
			{
				spriteIcon.atlas = ability.icon.atlas;
				spriteIcon.spriteName = ability.icon.spriteName;
			}
			spriteIcon.depth = depth;
			spriteIcon.color = Color.white;
		}
	}

	/// <summary>発動した</summary>
	internal void InvokeAction()
	{
		IsInvoked = true;
		if (spriteIcon != null)
		{
			spriteIcon.color = Color.white;
		}
	}

	/// <summary>発動しなかった</summary>
	internal void FailureAction()
	{
		IsInvoked = false;
		if (spriteIcon != null)
		{
			spriteIcon.color = Color.gray;
		}
	}
}
