/*
 * Holds one ability icon attached to a slot button and animates it. Setup parents the ability here
 * at 0.25 scale and moves this object to attachPos. OpenMove slides the object toward a target,
 * and OpenChangeInvokeIcon cross-fades the attach base into the invoke base while growing the icon
 * to 0.9. Update advances whichever action is set after its wait time and returns to None when
 * done; IsNoAction reports that. Reset restores the Setup layout.
 */
using UnityEngine;

internal sealed class AbilitySlotButtonAttachAbility : MonoBehaviour
{
	private enum ActionState
	{
		None,
		OpenMove,
		OpenChangeInvokeIcon
	}

	[SerializeField]
	internal UISprite spriteAttachBase;

	[SerializeField]
	internal UISprite spriteInvokeBase;

	private static readonly float AttachIconScale = 0.25f;

	private static readonly float InvokeIconScale = 0.9f;

	private Ability ability;

	private Vector3 attachPos = Vector3.zero;

	private Vector3 openMoveTargetPos = Vector3.zero;

	/// <summary>
	/// None by default, so Update does nothing until OpenMove or OpenChangeInvokeIcon is called.
	/// </summary>
	private ActionState actionState;

	private float actionStateElapsedTime;

	private float actionWaitTime;

	private float actionTime;

	internal void Setup(Ability ability, Vector3 attachPos)
	{
		this.ability = ability;
		this.attachPos = attachPos;
		base.transform.localPosition = attachPos;
		ability.transform.parent = base.transform;
		ability.transform.localScale = Vector3.one * AttachIconScale;
		ability.transform.position = base.transform.position;
		ability.onMission = true;
	}

	private void Start()
	{
		spriteAttachBase.gameObject.SetActive(true);
		spriteInvokeBase.gameObject.SetActive(false);
	}

	private void Update()
	{
		// Time counts from the last SetActionState, so the wait and duration are measured from
		// when the action started.
		actionStateElapsedTime += Time.deltaTime;
		switch (actionState)
		{
		case ActionState.OpenMove:
			if (actionStateElapsedTime >= actionWaitTime)
			{
				// Example: wait 0.2, time 0.5, elapsed 0.45 gives progress 0.5, placing the object
				// at half of targetPos. The slide runs from the local origin, not from attachPos.
				float moveProgress = (actionStateElapsedTime - actionWaitTime) / actionTime;
				moveProgress = Mathf.Clamp(moveProgress, 0f, 1f);
				base.transform.localPosition = openMoveTargetPos * moveProgress;
				if (moveProgress >= 1f)
				{
					SetActionState(ActionState.None);
				}
			}
			break;
		case ActionState.OpenChangeInvokeIcon:
			if (actionStateElapsedTime >= actionWaitTime)
			{
				float changeProgress = (actionStateElapsedTime - actionWaitTime) / actionTime;
				changeProgress = Mathf.Clamp(changeProgress, 0f, 1f);
				spriteAttachBase.alpha = 1f - 1f * changeProgress;
				spriteInvokeBase.alpha = 1f * changeProgress;
				// Example: progress 0.5 gives scale 0.25 + 0.65 × 0.5 = 0.575.
				ability.transform.localScale = Vector3.one * (AttachIconScale + (InvokeIconScale - AttachIconScale) * changeProgress);
				if (changeProgress >= 1f)
				{
					SetActionState(ActionState.None);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Resetting the timer here is what makes each action's wait time start fresh.
	/// </summary>
	private void SetActionState(ActionState state)
	{
		actionStateElapsedTime = 0f;
		actionState = state;
	}

	internal bool IsNoAction()
	{
		return actionState == ActionState.None;
	}

	internal void OpenMove(Vector3 targetPos, float moveWaitTime, float moveTime)
	{
		openMoveTargetPos = targetPos;
		actionWaitTime = moveWaitTime;
		actionTime = moveTime;
		SetActionState(ActionState.OpenMove);
	}

	/// <summary>
	/// Both bases are activated, with the invoke base transparent, so the cross-fade starts from
	/// the attach look.
	/// </summary>
	internal void OpenChangeInvokeIcon(float waitTime, float time)
	{
		actionWaitTime = waitTime;
		actionTime = time;
		spriteAttachBase.gameObject.SetActive(true);
		spriteAttachBase.alpha = 1f;
		spriteInvokeBase.gameObject.SetActive(true);
		spriteInvokeBase.alpha = 0f;
		SetActionState(ActionState.OpenChangeInvokeIcon);
	}

	/// <summary>
	/// Leaves actionState unchanged; a running action keeps overriding position or scale on later
	/// frames.
	/// </summary>
	internal void Reset()
	{
		base.transform.localPosition = attachPos;
		spriteAttachBase.gameObject.SetActive(true);
		spriteAttachBase.alpha = 1f;
		spriteInvokeBase.gameObject.SetActive(false);
		ability.transform.localScale = Vector3.one * AttachIconScale;
		ability.transform.position = base.transform.position;
	}
}
