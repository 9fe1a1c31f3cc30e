/*
 * Shows a scrolling credits window whose text lines are created at run time as labels under the
 * credits collider's object. Callers pass a CreditsType and an array of strings to
 * initListRanking, which lays the strings out down a column whose pivot, x position and colour
 * depend on the type. setScrollbar resets the vertical scroll bar. RunInit, RunEnd and ReqDisp
 * only run the base coroutines or forward show and hide requests to the window tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
internal class SettingContentSubCredits : MenuContentSubBase
{
	// //////////////////////////////////////////////////////////////////////////
	// 変数
	// //////////////////////////////////////////////////////////////////////////
	[SerializeField] MenuTween      tweenGraphicSettingWindow;
	[SerializeField] UIDraggablePanel panelCredits;
	[SerializeField] BoxCollider    colliderCredits;

	/// <summary>
	/// Each member's number goes into label names. Max has no layout branch, so it keeps the Left
	/// pivot, x 0 and white.
	/// </summary>
	internal enum CreditsType {
		Title,
		Post,
		Name,

		Max,
	}

	// //////////////////////////////////////////////////////////////////////////
	// メニューイベント
	// //////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 初期化
	/// </summary>
	override internal IEnumerator RunInit()
	{
		yield return StartCoroutine (base.RunInit ());
	}

	/// <summary>
	/// 終了
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine (base.RunEnd ());
	}

	/// <summary>
	/// メニュー表示
	/// </summary>
	override public void ReqDisp (bool blIn, float addDelay) {
		// IN/OUT
		if (blIn) {
			// INリクエスト
			this.tweenGraphicSettingWindow.ReqDispIn ();
		} else {
			// OUTリクエスト
			this.tweenGraphicSettingWindow.ReqDispOut ();
		}
	}

	# region scrollEvent

	/// <summary>
	/// The bar ends at 0; assigning 10 first means the final assignment is a change from a
	/// different value before UpdateScrollbars(true) runs.
	/// </summary>
	public void setScrollbar() {
		panelCredits.verticalScrollBar.value = 10f;
		panelCredits.verticalScrollBar.value = 0f;
		panelCredits.UpdateScrollbars(true);
	}
	#endregion
	
	/// <summary>
	/// List関連初期化
	/// </summary>
	public void initListPos() {
	}
	
	/// <summary>
	/// Listデータ初期化
	/// </summary>
	public void initListRanking( CreditsType type , string[] strData) {
		// Each call appends new labels starting again at y 225; nothing here removes earlier
		// labels.
		bottomAddListRanking(type,strData);
	}
	
	/// <summary>
	/// Listデータを末尾に追加
	/// </summary>
	private void bottomAddListRanking(CreditsType type , string[] strData) {
		UIWidget.Pivot widgetPivot = UIWidget.Pivot.Left;
		float fixPosX = 0;
		float fixPosY = 225;
		// 調整項目
		Color colorName = Color.white;
		if( type == CreditsType.Title ) {
			widgetPivot = UIWidget.Pivot.Center;
			fixPosX = 285f;
			colorName = Color.cyan;
		} else if( type == CreditsType.Post ) {
			widgetPivot = UIWidget.Pivot.Right;
			fixPosX = 274f;
		} else if( type == CreditsType.Name ) {
			widgetPivot = UIWidget.Pivot.Left;
			fixPosX = 306f;
		}
		// リスト間の座標調整項目
		
		int strSize = 22;
		int leng = 27;
		int childDepth = 31;
		// 末尾に追加
		for (int i = 0; i < strData.Length; ++i) {
			// Null or empty entries create no label, but the index still advances, which leaves a
			// blank row.
			if(string.IsNullOrEmpty(strData[i])) {
				continue;
			}
			// For example, Title entry 2 becomes Label0_2 at (285, 225 − 2×22 = 181), cyan and
			// centred.
			string name_ = "Label" + (int)type + "_" + i;
			UILabel label = MenuUtility.LabelCreate(colliderCredits.gameObject, "CreditsText",
		                                                 leng, childDepth, widgetPivot);
			label.name = name_;
			label.depth = 1;			// 手前に表示
			label.text = strData[i];
			label.color = colorName;
			// サイズ調整
			MenuUtility.SetLocalScaleXYZ(label.gameObject,
			                             1.0f, 1.0f, 1.0f);
			// 座標調整
			MenuUtility.SetLocalPositionXY(label.gameObject , fixPosX ,
			                               fixPosY - i*strSize);
			label.RenewWH();
		}
	}
}
