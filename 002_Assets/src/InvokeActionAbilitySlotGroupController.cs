/*
 * Plays the slot-row side of an ability transition. StartInvokeAction stores the slot buttons and
 * the chosen index, lets the chosen button run its own action and fades the other buttons and the
 * attack buttons over 0.5 s. It also disables attack input. StartChangeActionInvokeAbilityGroup
 * then moves the chosen icon to a target transform and fades the frame, and
 * IsChangeActionInvokeAbilityGroup reports true until the tween's finish callback arrives. Hide
 * and ReturnBack use the stored array and index; with no array they skip the slot work.
 */
using System.Collections;
using UnityEngine;



/// <summary>
/// ナナ化スロットグループ演出コントローラ
/// </summary>
internal sealed class InvokeActionAbilitySlotGroupController : MonoBehaviour
{
	[SerializeField] internal AttackButtonGroup /*コンバートあり*/ attackButtonGroup = null;			// 攻撃ボタングループ
	[SerializeField] internal UISprite /*コンバートあり*/ spriteFrame = null;					// フレーム
	[SerializeField] internal Transform /*コンバートあり*/ transformInvokeAbilityIconTargetPos = null;	// ナナ化戦技アイコン移動先指定オブジェクトのTransform

	/// <summary>
	/// Set by StartInvokeAction and cleared by ReturnBack; null means there is no transition to
	/// move, hide or restore.
	/// </summary>
	private AbilitySlotButton[] /*コンバートあり*/ abilitySlotButtons = null;	// アビリティスロットボタン

	/// <summary>
	/// Used as an index into abilitySlotButtons without a range check, so callers must pass an
	/// index inside that array.
	/// </summary>
	private int invokeSlotIndex = 0;							// ナナ化スロット位置
	private bool isChangeAction = false;						// アクション中かどうかを判定

	// プロパティ
	private static readonly float InvokeAlphaTime = 0.5f;						// アイコン透明化完了までの時間


	void Start()
	{
	}

	void Update()
	{
	}

	private void OnDestroy()
	{
		attackButtonGroup = null;
		if( abilitySlotButtons != null )
		{
			for( int i = 0; i < abilitySlotButtons.Length; i++ )
			{
				abilitySlotButtons[i] = null;
			}
		}
	}


	#region PublicMethod

	/// <summary>
	/// ナナ化アクション開始
	/// </summary>
	internal IEnumerator StartInvokeAction( AbilitySlotButton[] abilitySlotButtons, int invokeSlotIndex )
	{
		this.abilitySlotButtons = abilitySlotButtons;
		this.invokeSlotIndex = invokeSlotIndex;

		int slotCounter = 0;
		// Exactly one button, the one at invokeSlotIndex, gets the self action; every other one
		// fades over InvokeAlphaTime.
		while( slotCounter < abilitySlotButtons.Length )
		{
			if( slotCounter == invokeSlotIndex )
			{
				// ナナ化してるアイコン
				abilitySlotButtons[slotCounter].InvokeMyselfAction();
			}
			else
			{
				// ナナ化してるアイコンだけ残して他は消す
				abilitySlotButtons[slotCounter].InvokeOtherAction( InvokeAlphaTime );
			}
			slotCounter++;
		}
		// 発動させる攻撃ボタンも消す
		attackButtonGroup.InvokeAction( InvokeAlphaTime );
		attackButtonGroup.IsButtonEnable = false;

		// 演出を見せる
		yield return StartCoroutine( GetRealTime.WaitForSecondsByRealTime( InvokeAlphaTime ) );
		yield return true;
	}

	/// <summary>
	/// 攻撃ボタン強制非表示(演出用)
	/// </summary>
	private void AttackButtonGroupForceHide()
	{
		attackButtonGroup.ForceHide();
		attackButtonGroup.IsButtonEnable = false;
	}

	/// <summary>
	/// ナナ化スロット位置を変更するアクションを開始する
	/// </summary>
	/// <param name="changeTime"></param>
	internal void StartChangeActionInvokeAbilityGroup( float changeTime )
	{
		// Cleared first so that, with no stored buttons, callers polling
		// IsChangeActionInvokeAbilityGroup see false at once and do not wait forever.
		isChangeAction = false;

		if( abilitySlotButtons != null )
		{
			abilitySlotButtons[invokeSlotIndex].InvokeMyselfActionIconMove( transformInvokeAbilityIconTargetPos.position, changeTime );

			isChangeAction = true;

			// フレームの透明化も行う
			Color color = spriteFrame.color;
			color.a = 0.0f;
			TweenColor tween = TweenColor.Begin( spriteFrame.gameObject, changeTime, color );
			tween.ignoreTimeScale = true;
			// The tween calls the finish method by its name string on this object, so renaming
			// OnFinishedChangeActionInvokeAbilityGroup would leave isChangeAction stuck at true.
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "OnFinishedChangeActionInvokeAbilityGroup";
		}

	}

	/// <summary>
	/// ナナ化スロット位置を変更するアクションが終了したことを通知するコールバック
	/// </summary>
	private void OnFinishedChangeActionInvokeAbilityGroup()
	{
		isChangeAction = false;
	}

	/// <summary>
	/// ナナ化スロット位置を変更するアクション中かどうかを判定する
	/// </summary>
	/// <returns></returns>
	internal bool IsChangeActionInvokeAbilityGroup()
	{
		return isChangeAction;
	}

	/// <summary>
	/// 戦技表示を消す
	/// </summary>
	internal void Hide()
	{
		if( abilitySlotButtons != null )
		{
			abilitySlotButtons[invokeSlotIndex].InvokeMyselfActionHide();
		}
		AttackButtonGroupForceHide();
	}

	/// <summary>
	/// 元に戻す
	/// </summary>
	internal void ReturnBack()
	{
		if( abilitySlotButtons != null )
		{
			for( int i = 0; i < abilitySlotButtons.Length; i++ )
			{
				abilitySlotButtons[i].ReturnBack();
			}
			attackButtonGroup.ReturnBack();
			attackButtonGroup.IsButtonEnable = true;

			// Restores the frame to opaque white, undoing the alpha fade from
			// StartChangeActionInvokeAbilityGroup.
			spriteFrame.color = Color.white;
		}

		// 各パラメータをクリア
		invokeSlotIndex = 0;
		abilitySlotButtons = null;
	}
	#endregion
}
