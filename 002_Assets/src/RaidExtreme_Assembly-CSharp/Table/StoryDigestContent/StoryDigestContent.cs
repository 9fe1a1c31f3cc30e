/*
 * Plays a run of story-digest events one after another, asking between them whether to keep going.
 * Open scales the background, switches to the single history sub scene and then sets proc_state to
 * PrevDigest. From then on Update drives a state machine. It first plays a recap event chosen by
 * game phase, then asks the sub panel for the next unplayed history entry, waits for playback,
 * shows a continue dialog and reads its answer. It ends by switching to SubScene.Max, which has no
 * panel, so a change to HomeContent is requested. eventIdList is shared with the sub panel so that
 * no event is picked twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;

using m2d;

internal sealed class StoryDigestContent : MenuContentBase
{
	//--------------------------------------------------------------------------
	// 他スクリプトではエディター上アタッチ設定しています
	//--------------------------------------------------------------------------

	[SerializeField]
	private StoryDigestContentSubEvlatroHistory subEvlatroHistory			= null;			// パネルルート(拠点図鑑)


	/// <summary>
	/// Background sprite; Open scales it so it still covers the screen after the screen height
	/// adjustment.
	/// </summary>
	[SerializeField]
	UISprite					spriteBg = null;

	/// <summary>
	/// The continue dialog is created under this panel.
	/// </summary>
	[SerializeField]
	private UIPanel panelFore = null;

	//--------------------------------------------------------------------------
	// サブシーン
	//--------------------------------------------------------------------------
	internal enum SubScene
	{
		EvlatroHistory,//ストーリーダイジェスト表示
		/// <summary>
		/// Max has no entry in subMenuList, so switching to it leaves GetNowSubScene returning null
		/// and makes RunChangeSubScene request HomeContent.
		/// </summary>
		Max,
	}

	//--------------------------------------------------------------------------
	private SubScene							subScene = SubScene.Max;
	/// <summary>
	/// Built in OnInitialize, so GetNowSubScene must not run before initialization.
	/// </summary>
	private Dictionary<SubScene, MenuContentSubBase> subMenuList;			// サブメニューのリスト
	/// <summary>
	/// Event ids already played in this session. Each id is added before its playback starts, so
	/// later GetPlayHistoryData calls skip it.
	/// </summary>
	private List<long>							eventIdList = new List<long>();

	/// <summary>
	/// Resource path of this content's prefab; the new modifier hides the base class's PREFAB_NAME.
	/// </summary>
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal new static readonly string PREFAB_NAME = "Menu/Content/StoryDigestContent/StoryDigestContent";


	/// <summary>
	/// None, Finish and Max have no branch in Update, so the machine idles in them.
	/// </summary>
	internal enum State
	{
		None,
		PrevDigest,
		PlayStory,	//ストーリー再生
		PlayWait,	//ストーリー再生待ち
		Dialog,		//会話表示
		DialogWait,	//会話表示待ち
		BackHome,	//拠点へ戻る
		Finish,		//終了
		Max,
	}

	/// <summary>
	/// True only when the continue dialog was closed with Button1.
	/// </summary>
	private bool resultDialog;
	/// <summary>
	/// Set for the whole life of DispNextDialog; DialogWait polls it to know when the answer is
	/// ready.
	/// </summary>
	private bool dispDialog;
	/// <summary>
	/// Starts as None, so Update does nothing until Open finishes and sets PrevDigest.
	/// </summary>
	private State proc_state;
	private bool endingDisp;



	//--------------------------------------------------------------------------
	// 初期化処理
	//--------------------------------------------------------------------------
	public override void OnInitialize(
		object				delivery			// 引数
		)
	{
Debug.Log("ReceiptBoxConten.OnInitialize() S");

		base.OnInitialize(delivery);


		// The only mapping is EvlatroHistory; every other SubScene value resolves to no panel.
		subMenuList
			= new Dictionary<SubScene, MenuContentSubBase>
		{
			{ SubScene.EvlatroHistory			, subEvlatroHistory				},
		};


Debug.Log("StoryDigestContent.OnInitialize() E");
	}

	//--------------------------------------------------------------------------
	// 後始末
	//--------------------------------------------------------------------------
	public override void OnFinalize(
		)
	{
Debug.Log("StoryDigestContent.OnFinalize() S");
		base.OnFinalize();
Debug.Log("StoryDigestContent.OnFinalize() E");
	}

	//--------------------------------------------------------------------------
	// コンテンツ開始処理
	//--------------------------------------------------------------------------
	public override IEnumerator Open(
		ContentCompletedCallback	onCompleted			// 遷移完了通知
		)
	{
Debug.Log("StoryDigestContent.Open() S");
		// 開始共通処理
		yield return StartCoroutine(base.Open(null));

		// The manager is told the open is complete before the background and sub scene are set up
		// below.
		ContentManager.CallCompleted(onCompleted);

		spriteBg.gameObject.SetActive(true);

		//ベース画像を画面に合せる
		float	texH = spriteBg.height;

		// Extra height the screen needs beyond the base layout.
		float	adjustH = MenuUtility.GetScreenAdjustHeight();
		// The scale grows the sprite so its height becomes texH + adjustH. For example, texH 640
		// and adjustH 96 give (640+96)/640 = 1.15.
		float	scale  = (texH + adjustH)/texH;
		// The same factor is applied on X and Y, so the image keeps its aspect ratio.
		MenuUtility.SetLocalScaleXY(spriteBg.gameObject, scale, scale);
		MenuUtility.SetColorA(spriteBg, 1.0f);

		// subScene starts as Max, so there is nothing to display out; the panel is only
		// initialized and displayed in.
		yield return StartCoroutine(RunChangeSubScene(SubScene.EvlatroHistory));




		// Set only after the panel has finished displaying in, so playback never starts on a
		// half-shown panel.
		proc_state = State.PrevDigest;
Debug.Log("StoryDigestContent.Open() E");
	}

	//--------------------------------------------------------------------------
	// コンテンツ終了開始処理
	//--------------------------------------------------------------------------
	public override IEnumerator ReqClose(
		ContentFinishedCallback	onFinished			// 遷移完了通知
		)
	{
Debug.Log("StoryDigestContent.ReqClose() S");

		//入力や遷移を禁止
		yield return StartCoroutine(base.ReqClose(null));

		ContentManager.CallFinished(onFinished, true);


Debug.Log("StoryDigestContent.ReqClose() E");
	}

	void Update()
	{
		// PrevDigest is handled once; both branches leave the state.
		if (proc_state == State.PrevDigest)
		{
			HistoryData historyData = GetDigestHistoryData();	//これまでのあらすじ
			if (historyData != null)
			{
				// Recorded before playback, so the PlayStory query can't return the same event.
				eventIdList.Add(historyData.event_id);

				//1個目
				StartCoroutine(subEvlatroHistory.PlayStoryDigest(historyData));
				// StartCoroutine runs PlayStoryDigest up to its first yield right away, so
				// playDigest is already true when PlayWait is checked.
				proc_state = State.PlayWait;
			}
			else
			{
				// Game phases without a recap constant go straight to the remaining stories.
				proc_state = State.PlayStory;
			}
		}
		else if (proc_state == State.PlayStory)
		{
			//残りを再生する。
			HistoryData historyData = subEvlatroHistory.GetPlayHistoryData(GetEventPhase(), eventIdList, endingDisp);

			// A null result means no unlocked, unplayed entry is left.
			if (historyData != null)
			{
				eventIdList.Add(historyData.event_id);

				//まだある
				StartCoroutine(subEvlatroHistory.PlayStoryDigest(historyData));
				proc_state = State.PlayWait;
			}
			else
			{
				proc_state = State.BackHome;
			}
		}
		else if (proc_state == State.PlayWait)
		{
			// playDigest drops back to false once playback and EndPlayEvent are done. It also
			// stays false when the entry has no eventData, and then this moves on at the next
			// frame.
			if (!subEvlatroHistory.isPlayDigest())
			{
				proc_state = State.Dialog;
			}
		}
		else if (proc_state == State.Dialog)
		{
			// The query below is repeated here only to decide whether continuing makes sense;
			// PlayStory asks again for the entry it actually plays.
			if (subEvlatroHistory.IsDispOutEnd())
			{
				HistoryData historyData = subEvlatroHistory.GetPlayHistoryData(GetEventPhase(), eventIdList, endingDisp);
				if(historyData != null)
				{
					//続ける？
					StartCoroutine(DispNextDialog());
					// DispNextDialog sets dispDialog before its first yield, so DialogWait does
					// not read a stale false.
					proc_state = State.DialogWait;
				}
				else
				{
					//もう再生する話がない
					proc_state = State.BackHome;
				}
			}
		}
		else if (proc_state == State.DialogWait)
		{
			if(!dispDialog)
			{
				// resultDialog holds the answer from the dialog that just closed.
				if(resultDialog)
				{
					//続ける
					proc_state = State.PlayStory;
				}
				else
				{
					//終わり
					proc_state = State.BackHome;
				}
			}
		}
		else if (proc_state == State.BackHome)
		{
			// Moving to Finish in the same frame makes sure BackHome is started only once.
			StartCoroutine(BackHome());
			proc_state = State.Finish;
		}
	}

	internal IEnumerator DispNextDialog()
	{
		// Must be set before any yield so that DialogWait keeps waiting.
		dispDialog = true;
		MenuSimpleDialog simpleDialog = MenuSimpleDialog.Create(panelFore.gameObject);
		simpleDialog.Init(
			MenuSimpleDialog.Type.LookLeave,
			string.Empty,
			this.gameObject);
		// The main question label, placed above the buttons.
		simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_DIALOG_STORYDIGEST_NEXT", new object[] { }), 0.0f, 90.0f, 60, 60);
		// Smaller sub text, placed below the buttons.
		simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_DIALOG_STORYDIGEST_SUB", new object[] { }), 0.0f, -184.0f, 34, 34);
		simpleDialog.SetButtonPosY(-60.0f);
		// Returns once the dialog has been closed by the user.
		yield return StartCoroutine(MenuSimpleDialog.RunDisp(simpleDialog));
		// Any result other than Button1 counts as stopping.
		resultDialog = (simpleDialog.result == MenuSimpleDialog.Result.Button1);
		// The dialog object is destroyed before dispDialog is cleared, so the next state never
		// sees a live dialog.
		UnityEngine.Object.Destroy(simpleDialog.gameObject);
		simpleDialog = null;
		dispDialog = false;

	}


	//--------------------------------------------------------------------------
	// サブシーンの表示状態切り替え
	//--------------------------------------------------------------------------
	private void RenewActive(
		)
	{
		// For Max, and for any other value but EvlatroHistory, the history panel is hidden.
		subEvlatroHistory.gameObject.SetActive(subScene == SubScene.EvlatroHistory);

	}

	//--------------------------------------------------------------------------
	// サブシーン変更処理
	//--------------------------------------------------------------------------
	private IEnumerator RunChangeSubScene(
		SubScene			nextSubScene		// 次のシーン
		)
	{
Debug.Log("StoryDigestContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene);

		// 入力を禁止
		SetControl(false);

		// 表示終了処理
		{
			// Old panel: the display-out animation must finish before RunEnd is called.
			MenuContentSubBase	sub = GetNowSubScene();

			if (sub != null)
			{
				sub.ReqDispOut();
				while (!sub.IsDispOutEnd())
				{
					yield return 0;
				}
				yield return StartCoroutine(sub.RunEnd());
			}
		}

		// 遷移実行
		subScene = nextSubScene;

		// 表示状態切り替え
		RenewActive();

		// 表示開始処理
		{
			// New panel: RunInit runs before the display-in request, and the coroutine waits for
			// display-in to end.
			MenuContentSubBase	sub = GetNowSubScene();

			if (sub != null)
			{
				yield return StartCoroutine(sub.RunInit());
				sub.ReqDispIn();
				while (!sub.IsDispInEnd())
				{
					yield return 0;
				}
			}
			else
			{
				// No panel for the new sub scene (for example Max) means this content is left for
				// HomeContent.
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
			}
		}

		// 入力を許可
		RetControl();

Debug.Log("StoryDigestContent.RunChangeSubScene() E");
	}

	/// <summary>
	/// Called by the sub panel to hide this content while an event plays.
	/// </summary>
	internal void DispOutAll()
	{
		MenuContentSubBase	sub = GetNowSubScene();
		if (sub != null)
		{
			sub.ReqDispOut();
		}

	}
	/// <summary>
	/// With no current panel this counts as finished at once.
	/// </summary>
	internal bool IsDispOutAllEnd()
	{
		MenuContentSubBase	sub = GetNowSubScene();
		return (sub == null || sub.IsDispOutEnd());
	}

	/// <summary>
	/// Called by the sub panel after an event to show this content again.
	/// </summary>
	internal void DispInAll()
	{
		MenuContentSubBase	sub = GetNowSubScene();
		if (sub != null)
		{
			sub.ReqDispIn();
		}

	}
	/// <summary>
	/// With no current panel this counts as finished at once.
	/// </summary>
	internal bool IsDispInAllEnd()
	{
		MenuContentSubBase	sub = GetNowSubScene();
		return (sub == null || sub.IsDispInEnd());
	}

	//--------------------------------------------------------------------------
	// 固有のサブメニューの取得
	//--------------------------------------------------------------------------
	private MenuContentSubBase GetNowSubScene(
		)
	{
		// Max is not a key, so it returns null instead of throwing.
		if(subMenuList.ContainsKey(subScene))
		{
			return subMenuList[subScene];
		}
		return null;
	}

	//過去のデジェストストーリー
	private HistoryData GetDigestHistoryData()
	{
		// -1 marks "no recap"; GamePhase values outside 1 to 7 keep it.
		long event_id = -1;

		// Each GamePhase from 1 to 7 reads its own game-constant key holding the recap event id.
		if (GameManager.GamePhase == 1)
		{
			event_id = Database<GameConstantDatabase, GameConstantData>.Get("STORYDIGEST_0_0_DIGEST_EVENTID").LongValue;
		}
		else if (GameManager.GamePhase == 2)
		{
			event_id = Database<GameConstantDatabase, GameConstantData>.Get("STORYDIGEST_0_1_DIGEST_EVENTID").LongValue;
		}
		else if (GameManager.GamePhase == 3)
		{
			event_id = Database<GameConstantDatabase, GameConstantData>.Get("STORYDIGEST_0_2_DIGEST_EVENTID").LongValue;
		}
		else if (GameManager.GamePhase == 4)
		{
			event_id = Database<GameConstantDatabase, GameConstantData>.Get("STORYDIGEST_0_3_DIGEST_EVENTID").LongValue;
		}
		else if (GameManager.GamePhase == 5)
		{
			event_id = Database<GameConstantDatabase, GameConstantData>.Get("STORYDIGEST_0_4_DIGEST_EVENTID").LongValue;
		}
		else if (GameManager.GamePhase == 6)
		{
			event_id = Database<GameConstantDatabase, GameConstantData>.Get("STORYDIGEST_0_5_DIGEST_EVENTID").LongValue;
		}
		else if (GameManager.GamePhase == 7)
		{
			event_id = Database<GameConstantDatabase, GameConstantData>.Get("STORYDIGEST_0_6_DIGEST_EVENTID").LongValue;
		}

		//無効値ならnullを返す
		if (event_id == -1)
		{
			return null;
		}

		// PlayStoryDigest plays this entry only if eventData is not null.
		EventData eventData = Database<EventDatabase, EventData>.Get(event_id);
		return new HistoryData() { eventData = eventData, event_id = event_id, };
	}

	/// <summary>
	/// Phase 7 is looked up as phase 6 (7 - 1 = 6); every other phase is passed unchanged.
	/// </summary>
	private int GetEventPhase()
	{
		if (GameManager.GamePhase == 7)
		{
			return GameManager.GamePhase - 1;
		}
		return GameManager.GamePhase;
	}

	/// <summary>
	/// Switching to Max hides the panel and requests HomeContent.
	/// </summary>
	internal IEnumerator BackHome()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
	}

}
