/*
 * Manages a lane of ability icons. SetupInvokeActionAbility creates one icon per slot entry,
 * stacked at the left anchor. StartChangeActionAbilitySlotGroup fades the lane in, and
 * InvokeActionAbilityOpen slides the icons out one by one so they are spaced evenly to the right
 * anchor, then marks the lane open. InvokeAbilityAction plays success or failure on an icon once
 * the lane is open; before that it queues the request, and the queue is replayed in order right
 * after opening. ReturnBack destroys the icons, drops the queue and hides the lane again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// ナナ化戦技グループ演出コントローラ
/// </summary>
internal sealed class InvokeActionInvokeAbilityGroupController : MonoBehaviour
{
	[SerializeField] private GameObject invokeActionAbilityIconSource = null;			// ナナ化戦技アイコンのソース
	[SerializeField] private Transform invokeActionAbilityIconLeftAnchor = null;		// ナナ化戦技アイコンの一番左端の位置
	[SerializeField] private Transform invokeActionAbilityIconRightAnchor = null;		// ナナ化戦技アイコンの一番右端の位置
	[SerializeField] private UISprite spriteLane = null;								// レーン背景

	/// <summary>
	/// Index order matches the slot order used in setup, and abilityIndex values from
	/// InvokeAbilityAction refer to it.
	/// </summary>
	internal List< InvokeActionAbilityIcon > /*コンバートあり*/ invokeActionAbilityIconList = new List< InvokeActionAbilityIcon >();		// ナナ化戦技アイコンのリスト

	/// <summary>
	/// False until InvokeActionAbilityOpen has laid out every icon; this decides whether
	/// InvokeAbilityAction plays now or queues.
	/// </summary>
	private bool isInvokeActionAbilityOpen = false;
	/// <summary>
	/// Requests that arrive before the lane is open are held here in arrival order.
	/// </summary>
	private List< InvokedAbilityData > /*コンバートあり*/ invokedAbilityDataList = new List< InvokedAbilityData >();

	/// <summary>
	/// レーン展開中に戦技が成功したか失敗したかを保持するためのデータクラス
	/// </summary>
	private class InvokedAbilityData
	{
		internal bool failed = false;
		internal int abilityIndex = -1;

		internal InvokedAbilityData( int abilityIndex, bool failed )
		{
			this.abilityIndex = abilityIndex;
			this.failed = failed;
		}
	}

	void Start()
	{
		// 初期値として見えなくしとく
		spriteLane.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );

		isInvokeActionAbilityOpen = false;
	}

	void Update()
	{
	}

	private void OnDestroy()
	{
		invokeActionAbilityIconSource = null;
		if( invokeActionAbilityIconList != null )
		{
			for( int i = 0; i < invokeActionAbilityIconList.Count; i++ )
			{
				Destroy( invokeActionAbilityIconList[i].gameObject );
			}
			invokeActionAbilityIconList.Clear();
		}

	}

	#region PublicMethod

	/// <summary>
	/// ナナ化スロット戦技レーン開始(演出が変わり次第、戦技アイコン描画タイミング変更)
	/// </summary>
	internal void StartChangeActionAbilitySlotGroup( float changeTime )
	{
		// レーン背景を表示
		TweenColor tweenColor = TweenColor.Begin( spriteLane.gameObject, changeTime, new Color( 1.0f, 1.0f, 1.0f, 1.0f ) );
		tweenColor.ignoreTimeScale = true;
	}

	/// <summary>
	/// 戦技実行アクション開始
	/// </summary>
	internal void InvokeAbilityAction( int abilityIndex, bool failed )
	{
		// Once the lane is open, an index at or beyond the icon count is dropped silently; before
		// that it is queued whatever its value.
		if(isInvokeActionAbilityOpen && abilityIndex < invokeActionAbilityIconList.Count )
		{
			if( failed == false )
			{
				invokeActionAbilityIconList[abilityIndex].InvokeAction();
			}
			else
			{
				// FloatingText作成
				FloatingText floatingText = Instantiate( MissionController.Instance.floatingTextSource, transform.position, Quaternion.identity) as FloatingText;
				floatingText.transform.parent = transform;
				floatingText.transform.localPosition = invokeActionAbilityIconList[abilityIndex].transform.localPosition + Vector3.up * 45 + Vector3.back * 2;
				floatingText.transform.localScale = Vector3.one;
				// FloatingText adds the "Txt_" prefix to pick the sprite, keeps it for 1.3 s, and
				// with overlap 0 does not drop it lower.
				floatingText.SetText("AbilityNotInvoked", 1.3f,0);

				invokeActionAbilityIconList[abilityIndex].FailureAction();
			}
		}
		else
		{
			invokedAbilityDataList.Add( new InvokedAbilityData( abilityIndex, failed ) );
		}
	}

	/// <summary>
	/// ナナ化スロット戦技レーン開始(演出が変わり、必要な戦技展開演出終わり次第開始するタイミングとして使用)
	/// </summary>
	internal IEnumerator InvokeActionAbilityOpen()
	{
		int abilityNum = invokeActionAbilityIconList.Count;

		float offset = 0;
		if( abilityNum > 1 )
		{
			// The spacing is the anchors' x distance in this object's local space divided by the
			// gaps between icons. For example, anchors at -200 and 200 with 5 icons give 100, so
			// icons are offset by 0, 100, 200, 300 and 400 from the left anchor. A single icon
			// gets 0 and stays at the left.
			offset = ( transform.InverseTransformPoint( invokeActionAbilityIconRightAnchor.position ).x - transform.InverseTransformPoint( invokeActionAbilityIconLeftAnchor.position ).x ) / ( abilityNum - 1 );
		}

		for( int i = 0; i < abilityNum; i++ )
		{
			// アイコン表示位置
			Vector3 targetPos = invokeActionAbilityIconList[i].transform.localPosition + ( Vector3.right * ( offset * i ) );

			// アイコン表示位置に移動
			iTween.MoveTo( invokeActionAbilityIconList[i].gameObject, iTween.Hash( "position", targetPos, "time", 0.1f, "islocal", true, "ignoretimescale", true ) );

			// 少し間隔を開けてから表示
			yield return StartCoroutine( GetRealTime.WaitForSecondsByRealTime( 0.05f ) );
		}

		// Must be set before the replay loop; otherwise each replayed call would add to the list
		// being enumerated and the foreach would throw.
		isInvokeActionAbilityOpen = true;

		// レーン展開待ちの間に呼ばれていた戦技の実行演出を行う
		foreach( InvokedAbilityData invokedAbilityData in invokedAbilityDataList )
		{
			InvokeAbilityAction( invokedAbilityData.abilityIndex, invokedAbilityData.failed );
		}
		// Cleared after replay so the same requests do not play again on a later opening.
		invokedAbilityDataList.Clear();

		yield return true;
	}

	/// <summary>
	/// 元に戻す
	/// </summary>
	internal void ReturnBack()
	{
		// Clear destroys every icon object, so SetupInvokeActionAbility must run again before the
		// next opening.
		Clear();
		isInvokeActionAbilityOpen = false;
		invokedAbilityDataList.Clear();
		spriteLane.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	}

	/// <summary>
	/// ナナ化アビリティセットアップ
	/// </summary>
	/// <param name="abilitySlot"></param>
	internal void SetupInvokeActionAbility( AbilityController.abilitySlot abilitySlot )
	{
		// Icons are appended to whatever the list already holds; ReturnBack is what empties it.
		for( int i = 0; i < abilitySlot.slot.Length; i++ )
		{

			// ナナ化戦技作る
			GameObject invokeActionAbilityIconObj = Instantiate( invokeActionAbilityIconSource, Vector3.zero, Quaternion.identity ) as GameObject;
			invokeActionAbilityIconObj.transform.parent = transform;
			invokeActionAbilityIconObj.transform.localScale = Vector3.one;
			invokeActionAbilityIconObj.transform.position = Vector3.zero;

			invokeActionAbilityIconObj.transform.localPosition = invokeActionAbilityIconLeftAnchor.localPosition;

			// ナナ化戦技クラスにセットする
			InvokeActionAbilityIcon abilityIcon = invokeActionAbilityIconObj.GetComponent< InvokeActionAbilityIcon >();
			// Depth counts down from the lane depth plus the slot count, so earlier icons draw
			// above later ones and all sit above the lane. For example, lane depth 10 with 3 slots
			// gives 13, 12 and 11.
			abilityIcon.Setup( abilitySlot.slot[i], spriteLane.depth + abilitySlot.slot.Length - i );


			// リストに追加
			invokeActionAbilityIconList.Add( abilityIcon );
		}
	}

	private void Clear()
	{
		for( int i = 0; i < invokeActionAbilityIconList.Count; i++ )
		{
			Destroy( invokeActionAbilityIconList[i].gameObject );
		}
		invokeActionAbilityIconList.Clear();

	}
	#endregion
}
