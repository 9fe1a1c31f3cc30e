using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 出撃選択画面（エリア → ステージ → 同行メンバー）
/// </summary>
internal sealed class MissionSelectContent : MenuContentMemberSelectBase
{
	/// <summary>
	/// サブシーン種類
	/// </summary>
	internal enum SubScene
	{
		AreaStage,
		EventStage,
		Friend,
		Max
	}

	/// <summary>
	/// エリアの情報（一覧用）
	/// </summary>
	internal sealed class AreaInfo
	{
		internal static readonly string SeenKeyPrefix = "MissionSelectAreaSeen_";

		internal readonly MissionAreaData areaData;

		/// <summary>
		/// まだ開いたことがないエリアか
		/// </summary>
		internal bool isNew
		{
			get { return !PlayerPrefs.HasKey(SeenKeyPrefix + areaData.id); }
		}

		internal AreaInfo(MissionAreaData areaData)
		{
			this.areaData = areaData;
		}

		/// <summary>
		/// 開いたことを覚える
		/// </summary>
		internal void SetSeen()
		{
			PlayerPrefs.SetInt(SeenKeyPrefix + areaData.id, 1);
		}
	}

	[global::System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/MissionSelectContent/MissionSelectContent";

	[SerializeField]
	private MenuContentSubBase subAreaStage;
	[SerializeField]
	internal MissionSelectContentSubFriend subFriend;

	/// <summary>
	/// エリアマップ
	/// </summary>
	[SerializeField]
	internal MenuTween map;

	/// <summary>
	/// ステータスウィンドウ
	/// </summary>
	[SerializeField]
	private MenuTween statusWindow;

	internal SubScene subScene = SubScene.Max;
	private MissionSelectContentDelivery contentDelivery;

	/// <summary>
	/// 選んだステージ
	/// </summary>
	internal MissionData selectStageMissionData;

	/// <summary>
	/// 選んだエリア
	/// </summary>
	internal int selectAreaId = GlobalDefinition.INVALID_ID;

	// 右メニュー: デッキ (MenuContentMemberSelectBase.OnRightMenuButtonDeck); 同行者選択では GO ボタン (OnRightMenuButtonGo) も
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("Deck", 0, 0.1f, 0.1f, -RightMenu.CellH * 0.0f),
	};

	public override void OnInitialize(object delivery)
	{
		_Log.W("MissionSelectContent.OnInitialize() S");
		base.OnInitialize(delivery);
		TitleAmountCreate();
		RightMenuCreate(buttonData);
		contentDelivery = delivery as MissionSelectContentDelivery;
		if (contentDelivery == null)
		{
			contentDelivery = new MissionSelectContentDelivery(SubScene.AreaStage, GlobalDefinition.INVALID_ID, GlobalDefinition.INVALID_ID, GlobalDefinition.INVALID_ID);
		}
		selectAreaId = contentDelivery.selectAreaId;
		if (contentDelivery.selectMissionId != GlobalDefinition.INVALID_ID)
		{
			selectStageMissionData = Database<MissionDatabase, MissionData>.Get(contentDelivery.selectMissionId);
		}
		_Log.W("MissionSelectContent.OnInitialize() E");
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		_Log.W("MissionSelectContent.Open() S");
		yield return StartCoroutine(base.Open(null));
		ContentManager.CallCompleted(onCompleted);
		yield return StartCoroutine(RunChangeSubScene(selectStageMissionData != null ? SubScene.Friend : contentDelivery.reqMode));
		_Log.W("MissionSelectContent.Open() E");
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(onFinished, true);
	}

	internal MenuContentSubBase GetNowSubScene()
	{
		switch (subScene)
		{
		case SubScene.AreaStage:
		case SubScene.EventStage:
			return subAreaStage;
		case SubScene.Friend:
			return subFriend;
		}
		return null;
	}

	private void RenewActive()
	{
		if (subAreaStage != null) subAreaStage.gameObject.SetActive(subScene == SubScene.AreaStage || subScene == SubScene.EventStage);
		if (subFriend != null) subFriend.gameObject.SetActive(subScene == SubScene.Friend);
	}

	internal void ReqDispInStatusWindow()
	{
		if (statusWindow != null)
		{
			statusWindow.ReqDispIn();
		}
	}

	internal void ReqDispOutStatusWindow()
	{
		if (statusWindow != null)
		{
			statusWindow.ReqDispOut();
		}
	}

	/// <summary>
	/// 所持数の上限を越えていたら出撃させない
	/// </summary>
	internal IEnumerator RunCheckBoxLimit()
	{
		bool isEnd = false;
		yield return StartCoroutine(MenuDialogItemError.RunCheckBoxLimitChangeSubScene(
			(MenuDialogItemError.Type _errorType) =>
			{
				isEnd = !(_errorType == MenuDialogItemError.Type.Max);
			}, base.gameObject));
		if (isEnd)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
		}
	}

	/// <summary>
	/// サブシーン変更
	/// </summary>
	internal IEnumerator RunChangeSubScene(SubScene nextSubScene)
	{
		_Log.W("MissionSelectContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene);
		if (nextSubScene == SubScene.Max)
		{
			// 画面を出るとき: 次のシーン (MenuContentMemberSelectBase.RunChangeSubScene の行き先, 既定はホーム) へ. 出撃できなければ留まる
			yield return StartCoroutine(GotoNextScene());
			if (!isSuccessTransNextScene)
			{
				yield break;
			}
		}
		SetControl(false);
		TitleAmountReqDisp(false);
		RightMenuReqDisp(false);
		MenuContentSubBase sub = GetNowSubScene();
		if (null != sub)
		{
			sub.ReqDispOut();
			while (!sub.IsDispOutEnd())
			{
				yield return 0;
			}
			yield return StartCoroutine(sub.RunEnd());
		}
		subScene = nextSubScene;
		RenewActive();
		if (subScene != SubScene.Max)
		{
			TitleAmountReqDisp(true);
			rightMenu.ReqDisp(true, false, subScene == SubScene.Friend);
		}
		sub = GetNowSubScene();
		if (null != sub)
		{
			yield return StartCoroutine(sub.RunInit());
			sub.ReqDispIn();
			while (!sub.IsDispInEnd())
			{
				yield return 0;
			}
		}
		yield return 0;
		RetControl();
		_Log.W("MissionSelectContent.RunChangeSubScene() E");
	}

	internal IEnumerator OnRightMenuButtonBack()
	{
		yield return StartCoroutine(RunChangeSubScene(subScene == SubScene.Friend ? contentDelivery.reqMode : SubScene.Max));
	}
}
