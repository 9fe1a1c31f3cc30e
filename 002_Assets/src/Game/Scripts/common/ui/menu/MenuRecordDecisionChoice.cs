/*
 * A vote-choice row: Init fills it from an option and its vote counts, greys its sprites and turns
 * touch off, and Update then spins two marks and grows a fill gauge toward the vote ratio each
 * frame. AlreadyVote switches the sprites to their selected versions, reverses both spin
 * directions and, after a delay, spawns a decision effect under the row. Taps and long presses are
 * sent by SendMessage to the target passed to Init.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[Serializable]
internal sealed class MenuRecordDecisionChoice : MenuRecordBase
{
	internal enum Mode
	{
		Gauge,
		VoteNum,
		//終了値
		Max
	}

	[SerializeField] private UISprite spriteBase;
	[SerializeField] private UISprite spriteGear;
	[SerializeField] private UISprite spriteEye;
	[SerializeField] private UILabel labelChoice;
	[SerializeField] private UIFilledSprite spriteGage;
	[SerializeField] private UILabel labelVoteNum;
	[SerializeField] private MenuNumberSprite numberVote;
	[SerializeField] private UISprite spriteArrow;
	[SerializeField] private UISprite spriteAlreadyVote;
	[SerializeField] private MenuButtonSetterSimple button;


	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordDecisionChoice/MenuRecordDecisionChoice";
	internal DecisionOptionData optionData;

	private string choiceText = string.Empty;
	private int voteNow;
	private int voteMax;
	private bool isSelect = true;
	private MenuRecordDecisionChoice.Mode nowMode;
	private bool isAlreadyVote;
	/// <summary>
	/// Target fill for spriteGage, set by ChangeMode; Update raises fillAmount toward it but never
	/// lowers it.
	/// </summary>
	private float gageRate;


	internal string ChoiceText
	{
		get
		{
			return this.choiceText;
		}
	}

	internal MenuButtonSetterSimple Button
	{
		get
		{
			return this.button;
		}
	}

	internal bool IsSelect
	{
		get
		{
			return this.isSelect;
		}
	}

	internal bool IsAlreadyVote
	{
		get
		{
			return this.isAlreadyVote;
		}
	}

	internal static MenuRecordDecisionChoice Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuRecordDecisionChoice>(parent, MenuRecordDecisionChoice.PREFAB_NAME);
	}

	internal void Init(DecisionOptionData optionData, int voteNow, int voteMax, GameObject eventTarget)
	{
		base.Init(eventTarget);
		this.optionData = optionData;
		this.voteNow = voteNow;
		this.voteMax = voteMax;
		this.choiceText = this.optionData.name;

		MenuUtility.ChangeSpriteTexture(this.spriteBase, "uiDesitionVoteBase");
		MenuUtility.ChangeSpriteTexture(this.spriteGear, "uiDecisionChoicesMarkCircle");
		MenuUtility.ChangeSpriteTexture(this.spriteEye, "uiDecisionChoicesMarkEye");

		// Touch is turned off and the three sprites are tinted to 75% grey; ChangeMode then runs
		// with the current mode, Gauge on the first Init, to compute the gauge target.
		this.button.SetTouch(false);

		float grayVal = 0.75f;
		MenuUtility.SetColorRGB(this.spriteBase, grayVal, grayVal, grayVal);
		MenuUtility.SetColorRGB(this.spriteGear, grayVal, grayVal, grayVal);
		MenuUtility.SetColorRGB(this.spriteEye, grayVal, grayVal, grayVal);
		this.spriteArrow.gameObject.SetActive(false);
		this.spriteAlreadyVote.gameObject.SetActive(false);
		this.ChangeMode(this.nowMode);
		this.Select(true);
	}

	private void Update()
	{
		float val = Time.deltaTime;
		// The gear turns 60 degrees per second and the eye 45 degrees the other way; both
		// directions swap once the row is voted.
		float rot = 60f * val;
		Vector3 axis = Vector3.forward;
		if (this.isAlreadyVote) axis = Vector3.back;
		this.spriteGear.transform.Rotate(axis, rot);

		float rot2 = 60f * val * 0.75f;
		Vector3 axis2 = Vector3.back;
		if (this.isAlreadyVote) axis2 = Vector3.forward;
		this.spriteEye.transform.Rotate(axis2, rot2);

		float gage = this.spriteGage.fillAmount;
		// Fill climbs 0.2 per second and is clamped at the target, so going from 0 to a 0.5 target
		// takes 2.5 seconds.
		if (gage < this.gageRate) {
			gage += 0.2f * val;
			if (gage > this.gageRate) gage = this.gageRate;
			this.spriteGage.fillAmount = gage;
		}
	}


	internal void ChangeMode(MenuRecordDecisionChoice.Mode mode)
	{
		this.nowMode = mode;
		this.gageRate = 0f;
		// A voteMax of zero or less keeps the target at 0 and avoids dividing by zero; 30 of 120
		// votes gives 0.25. Fill is reset to 0 so Update animates it up from empty.
		if (this.voteMax > 0) {
			this.gageRate = (float)voteNow / (float)voteMax;
		}
		this.spriteGage.fillAmount = 0f;

		this.labelVoteNum.gameObject.SetActive(false);
		this.numberVote.gameObject.SetActive(false);
		this.spriteGage.gameObject.SetActive(false);
	}

	internal void Select(bool sw)
	{
		this.isSelect = sw;
		// sw is only stored; the label is rebuilt with the grey color prefix in front of the
		// option name.
		string textColor = MenuUtility.TextColorGray;
		this.labelChoice.text = textColor + this.choiceText;
	}

	internal void AlreadyVote()
	{
		this.AlreadyVote(0f);
	}

	internal void AlreadyVote(float addDelay)
	{
		this.isAlreadyVote = true;
		this.spriteAlreadyVote.gameObject.SetActive(true);
		MenuUtility.ChangeSpriteTextureCrossFade(this.spriteBase, "uiDesitionVoteBaseSelected", 1f);
		MenuUtility.ChangeSpriteTextureCrossFade(this.spriteGear, "uiDecisionChoicesMarkCircleSelected", 1f);
		MenuUtility.ChangeSpriteTextureCrossFade(this.spriteEye, "uiDecisionChoicesMarkEyeSelected", 1f);

		// The delay coroutine runs on the GameManager singleton, while the effect load inside it
		// is started on this row.
		GameManager instance = SingletonMonoBehaviour<GameManager>.Instance;
		instance.StartCoroutine(this.ReqDecisionEffect(addDelay));
	}

	private IEnumerator ReqDecisionEffect(float delay)
	{
		yield return new WaitForSeconds(delay);
		yield return this.StartCoroutine(ExternalResourceManager.FunctionalLoadForGameObject("System/Effect/co_decision", delegate(GameObject _prefab)
		{
			// The effect is parented under this row and moved to its layer, so it is drawn by the
			// cameras that draw the row.
			GameObject gameObject = Utility.Instantiate(this.gameObject, _prefab);
			if (gameObject != null)
			{
				Utility.SetLayerRecursively(gameObject, this.gameObject.layer);
			}
		}, false));
	}

	internal void OnClick()
	{
		if (this.clickEventTarget != null) {
			this.clickEventTarget.SendMessage("OnClickMenuRecordDecisionChoice", this);
		}
	}

	internal void OnLongPress()
	{
		// A long press asks the target for the option's detail instead of casting a choice.
		if (this.clickEventTarget != null) {
			this.clickEventTarget.SendMessage("OnClickMenuRecordDecisionDetail", this);
		}
	}
}
