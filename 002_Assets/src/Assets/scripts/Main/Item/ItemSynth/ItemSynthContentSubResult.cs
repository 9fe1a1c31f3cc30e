/*
 * Shows the outcome of an item synthesis. RunInit reads the server reply held by the generate
 * sub-screen, decides between success and failure, and prepares the matching dialog. ReqDisp,
 * IsDispInEnd and IsDispOutEnd then act on whichever dialog isSuccess chose, so RunInit must run
 * before them. RunAddPoint runs afterwards and opens a job level-up dialog when the reply raised
 * the job level. The detail back button fades the success dialog out before handing control back
 * to ItemSynthContent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

///********************************************/
// 結果表示
///********************************************/
[System.Serializable]
internal sealed class ItemSynthContentSubResult : MenuContentSubBase
{
	// 合成成功ウィンドウ表示
	[SerializeField]
	private ItemSynthContentDialogResultSuccess dialogSuccess = null;

	// 合成失敗ウィンドウ表示
	[SerializeField]
	private ItemSynthContentDialogResultFailure dialogFailure = null;

	// ハンドル
	private ItemSynthContent itemSynthContent = null;

	// 成功：失敗
	private bool isSuccess = false;

	// 生成絆強化成功フラグ
	private bool isSuccessBond = false;

	// 入手クラスポイント
	private int classPoint = 0;

	// 前のレベル
	private int beforeLv = 0;

	// 前のジョブレベル
	private int beforeJobLv = 0;

	// 後のジョブレベル
	private int afterJobLv = 0;

	// ジョブレベルアップを実行したかどうか
	private bool isRunJobLvUp = false;

	// 失敗表示
	internal ItemSynthContentDialogResultFailure DialogFailure
	{
		get
		{
			return this.dialogFailure;
		}
	}

	// ジョブレベルアップを実行したかどうか
	internal bool IsRunJobLvUp
	{
		get
		{
			return this.isRunJobLvUp;
		}
	}

	///********************************************/
	// 初期化
	///********************************************/
	internal override /*sealed*/ IEnumerator RunInit()
	{
		_Log.W("ItemSynthContentSubResult.RunInit() S");

		yield return StartCoroutine(base.RunInit());

		// ハンドル
		this.itemSynthContent = this.content as ItemSynthContent;

		// Reset first, so any mode other than generate, or a generate screen with no reply, falls
		// through to the failure path; class point and the levels then keep their earlier values,
		// which are 0 on first use.
		this.isSuccess = false;

		// ここでクラスポイントを集める
		if (this.itemSynthContent.IsModeGenerate == true)
		{
			ItemSynthContentSubGenerate sub = this.itemSynthContent.subGenerate;
			if (sub.messageRecieve != null)
			{
				MessageSynthesisProduceItem.MessageRecieveData recieve = sub.messageRecieve;

				// Only an explicit Bool.True counts as success; any other value goes to the
				// failure dialog.
				this.isSuccess = (recieve.success == Bool.True);

				this.classPoint = recieve.class_point;

				this.afterJobLv = recieve.job_lv;

				// beforeLvはここではとれないのでContentSubGenerateを経由してもらってくる
				this.beforeLv = sub.beforeLv;

				// ContentSubGenerateを経由してbeforeJobLvをもらう
				this.beforeJobLv = sub.beforeJobLv;
			}
		}

		if (this.isSuccess == true)
		{
			yield return StartCoroutine(this.RunInitSuccess());
		}
		else
		{
			// On failure the dialog shows a lost material only in reinforce mode, taken from the
			// first selected material because only one can be chosen; every other mode passes null
			// as the lost item.
			yield return StartCoroutine(this.RunInitFailure());
		}
		
		_Log.W("ItemSynthContentSubResult.RunInit() E");
	}

	///********************************************/
	// 初期化（成功時）
	///********************************************/
	private IEnumerator RunInitSuccess()
	{
		// The display mode is fixed at SuccessGenerate, and only the generate branch below
		// initialises the dialog, so in other modes it keeps its earlier state.
		ItemSynthContentDialogResultSuccess.DispMode dispMode = ItemSynthContentDialogResultSuccess.DispMode.SuccessGenerate;

		// 生成
		if (this.itemSynthContent.IsModeGenerate == true)
		{
			// 成功ダイアログ初期化
			ItemData itemData = this.itemSynthContent.subGenerate.selectRecordRecipe.recipeData.itemDataProduct;

			this.dialogSuccess.Init(dispMode, itemData, this.classPoint, this.gameObject);
		}

		yield return 0;
	}

	///********************************************/
	// 初期化（失敗時）
	///********************************************/
	private IEnumerator RunInitFailure()
	{
		// ロストする素材データ
		OwnedItemData lostOwnItemData = null;

		// 生成は失敗しない
		// 強化
		if (this.itemSynthContent.IsModeReinforce == true)
		{
			// 強化は失敗の結果になる。
			// 素材はひとつしか選べないのでリストの0だけ参照する
			lostOwnItemData = this.itemSynthContent.subReinforce.listRecordSelectMaterial[0].ownedData;
		}

		// 失敗ダイアログ初期化
		this.dialogFailure.Init(lostOwnItemData, this.classPoint);

		yield return 0;
	}

	///********************************************/
	// 表示リクエスト
	///********************************************/
	public override /*sealed*/ void ReqDisp(bool blIn, float addDelay)
	{
		_Log.W("ItemSynthContentSubResult.ReqDisp() S blIn:" + blIn);

		base.ReqDisp(blIn, addDelay);

		// On success the failure dialog is hidden and the success dialog is active only while
		// isSuccessBond is false; on failure only the failure dialog is activated and the success
		// dialog is left as it was.
		if (this.isSuccess == true)
		{
			this.dialogSuccess.gameObject.SetActive(!this.isSuccessBond);
			this.dialogFailure.gameObject.SetActive(false);

			this.dialogSuccess.ReqDisp(blIn, addDelay);
		}
		else
		{
			this.dialogFailure.gameObject.SetActive(true);

			this.dialogFailure.ReqDisp(blIn, addDelay);
		}

		_Log.W("ItemSynthContentSubResult.ReqDisp() E");
	}

	///********************************************/
	// 表示Inが終わったかどうか
	///********************************************/
	public override bool IsDispInEnd()
	{
		// Done only when the base display and the dialog picked by isSuccess have both finished;
		// the other dialog is not checked.
		bool ret = base.IsDispInEnd();

		if (this.isSuccess == true)
		{
			ret &= this.dialogSuccess.IsDispInEnd();
		}
		else
		{
			ret &= this.dialogFailure.IsDispInEnd();
		}

		return ret;
	}

	///********************************************/
	// 表示Outが終わったかどうか
	///********************************************/
	public override bool IsDispOutEnd()
	{
		// Same rule as IsDispInEnd, applied to the fade-out.
		bool ret = base.IsDispOutEnd();

		if (this.isSuccess == true)
		{
			ret &= this.dialogSuccess.IsDispOutEnd();
		}
		else
		{
			ret &= this.dialogFailure.IsDispOutEnd();
		}

		return ret;
	}

	///********************************************/
	// クラスポイント加算表示用coroutine
	///********************************************/
	internal IEnumerator RunAddPoint()
	{
		_Log.W("ItemSynthContentSubResult.RunAddPoint() S");
		_Log.W("     beforeLv:" + this.beforeLv);
		_Log.W("  beforeJobLv:" + this.beforeJobLv);
		_Log.W("   afterJobLv:" + this.afterJobLv);

		// Level-up runs only when the reply raised the job level: before 4 and after 5 opens the
		// dialog, while equal values, or the zero values left when RunInit read no reply, skip it.
		if (this.afterJobLv > this.beforeJobLv)
		{
			// レベルアップを発生させる
			this.isRunJobLvUp = true;

			// INで表示を一回たたいてから Open
			LevelupDialogAdditionalContent dialog = LevelupDialogAdditionalContent.Create(this.gameObject);

			dialog.ReqJobLevelupDialog(this.beforeLv, this.beforeJobLv, this.afterJobLv);
			ContentManager.AddContent(dialog.gameObject);

			// Position and scale are set after the dialog is created under this object and
			// registered, so it sits at its parent's origin at unit scale.
			dialog.transform.localPosition = Vector3.zero;
			dialog.transform.localScale = Vector3.one;

			// Polls once per frame until the dialog stops running; only then is it unregistered
			// and destroyed. isRunJobLvUp stays true for this whole time, so IsRunJobLvUp reports
			// an open level-up dialog.
			while (dialog.IsRunning() == true)
			{
				yield return 0;
			}
			ContentManager.RemoveContent(dialog.gameObject);

			// そのあと破棄
			MenuUtility.Destroy(dialog.gameObject);

			this.isRunJobLvUp = false;
		}

		_Log.W("ItemSynthContentSubResult.RunAddPoint() E");

		yield break;
	}

	///********************************************/
	// ClassContentSubResult用結果詳細ダイアログの戻るボタン
	///********************************************/
	internal IEnumerator OnClickButtonDetailDialogBack()
	{
		_Log.W("ItemSynthContentSubResult.OnClickButtonDetailDialogBack() S");

		// コントロール取得
		this.content.SetControl(false);

		// ダイアログをフェードアウトして非アクティブにする
		this.dialogSuccess.ReqDispOut();
		// Control stays locked for the whole fade-out. It is given back before ItemSynthContent is
		// told, by name through SendMessage, that the back button was pressed.
		while (this.dialogSuccess.IsDispOutEnd() == false)
		{
			yield return 0;
		}
		this.dialogSuccess.gameObject.SetActive(false);

		// コントロール解除
		this.content.RetControl();

		this.itemSynthContent.SendMessage("OnClickResultSuccessButtonBack", this);

		_Log.W("ItemSynthContentSubResult.OnClickButtonDetailDialogBack() E");

		yield break;
	}
}
