/*
 * Fills and shows a term-ranking result window. RunInit reads the first award record, or the first
 * term in the database when no record is given. It writes the term title, start and end times,
 * ranks, class points and award icons into sprites and a label. Display requests from IMenuDisp go
 * to ChangeScene, which plays the title and window tweens in or out. It also turns off the
 * window's non-mask box colliders until OnTweenEnd turns them back on. OnEventNextScene steps the
 * scene once from Result to ResultOut, and OnClosed raises the close event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal class TermRankingResult : MonoBehaviour, IMenuDisp
{
	// prefab name
	internal static readonly string PREFAB_NAME = "Menu/Common/TermRankingResult/TermRankingResult";

	// delegate
	internal delegate void CloseButtonCallBack( );

	/// <summary>
	/// Num counts the scenes and is the upper bound that OnEventNextScene checks.
	/// </summary>
	private enum SceneIndex : int
	{
		Result = 0,
		ResultOut,
		Num,
	}

	[System.Serializable]
	internal sealed class SceneExternData
	{
		[SerializeField]
		internal int sceneIndex = 0;

		[SerializeField]
		internal GameObject before = null;

		[SerializeField]
		internal GameObject after = null;
	}

	[System.Serializable]
	internal sealed class SpriteTimeData
	{
		[SerializeField]
		internal UISprite month0;

		[SerializeField]
		internal UISprite month1;

		[SerializeField]
		internal UISprite day0;

		[SerializeField]
		internal UISprite day1;

		[SerializeField]
		internal UISprite hour0;

		[SerializeField]
		internal UISprite hour1;

		[SerializeField]
		internal UISprite minute0;

		[SerializeField]
		internal UISprite minute1;
	}

	[System.Serializable]
	internal sealed class SpriteNumData
	{
		[SerializeField]
		internal UISprite[] num;

		[SerializeField]
		internal UISprite rank;

		/// <summary>
		/// Writes tempVal right to left, one digit per sprite, with num[0] getting the ones digit.
		/// For 305 on four sprites with isRankIn true, the names become Gold5, Gold0 and Gold3, and
		/// the fourth sprite is hidden. Once the value runs out, higher sprites are hidden, so
		/// leading zeros never show and 0 or a negative value hides them all. Digits beyond the
		/// array length are dropped, so 1234567 on four sprites shows 4567.
		/// </summary>
		internal void SetSprite(int tempVal, bool isRankIn)
		{
			for (int i=0;i<this.num.Length;i++)
			{
				if (tempVal > 0)
				{
					this.num[i].gameObject.SetActive(true);
					this.num[i].spriteName = (isRankIn ? "Gold" : "Silver") + tempVal % 10;
				}
				else
				{
					this.num[i].gameObject.SetActive(false);
				}

				tempVal /= 10;
			}

			if (this.rank != null)
			{
				this.rank.spriteName = (isRankIn ? "uiRankGold" : "uiRankSilver");
			}
		}
	}

	[SerializeField]
	private MenuTween titleTween = null;

	[SerializeField]
	private MenuTween windowTween = null;

	[SerializeField]
	private SpriteTimeData[] spriteTimes = null;

	[SerializeField]
	private SpriteNumData spriteSingleRank = null;

	[SerializeField]
	private SpriteNumData spriteTeamRank = null;

	[SerializeField]
	private SpriteNumData spriteInnerRank = null;

	[SerializeField]
	private SpriteNumData spriteClassPoints = null;

	[SerializeField]
	private UILabel labelTopTitle = null;

	[SerializeField]
	private UISprite[] spriteAwardIcon = null;

	private SceneIndex sceneIndex = SceneIndex.Result;
	internal event CloseButtonCallBack closeButtonCallBack = null;

	//----------------------------------------------
	// 作成
	//----------------------------------------------
	internal static TermRankingResult Create( GameObject parent )
	{
		return MenuUtility.CreateFromPrefab<TermRankingResult>( parent,
																PREFAB_NAME );
	}

	//----------------------------------------------
	// 初期化
	//----------------------------------------------
	internal IEnumerator RunInit(List<ReceiveTermRankingAwardData> itemList)
	{
		Debug.Log("RankingResult.RunInit() S");
		
		// Values shown when itemList is null or empty; otherwise the first record's fields replace
		// them.
		int tempClassPoints = 9999999;
		int tempSingleRank = 1234567;
		int tempTeamRank = 1234567;
		int tempInnerRank = 10;

		TermRankingData term = null;
		
		if (itemList != null && itemList.Count > 0)
		{
			// Only the first record is read; any later entries are ignored.
			term = Database<TermRankingDatabase, TermRankingData>.Get(itemList[0].term_ranking_id);
			tempClassPoints = itemList[0].class_point;
			tempSingleRank = itemList[0].rank;
			tempTeamRank = itemList[0].team_rank;
			tempInnerRank = itemList[0].rank_in_team;
		}
		else
		{
			// With no records, the first term in the database is shown, so the database must hold
			// at least one entry. The term.name line below also needs a non-null term from either
			// lookup.
			term = Database<TermRankingDatabase, TermRankingData>.AllDataToArray[0];
		}
		this.labelTopTitle.text = term.name;

		// ★報酬状況管理
		bool isCheckRankAward = false;
		// With no records, the team-rank award counts as earned, so its digits use the gold set
		// and icon 1 is shown.
		bool isCheckTeamRankAward = true;
		bool isCheckRankInAward = false;

		if (itemList != null && itemList.Count > 0)
		{
			isCheckRankAward = itemList[0].rank_award_flag;
			isCheckTeamRankAward = itemList[0].team_rank_award_flag;
			isCheckRankInAward = itemList[0].rank_in_team_award_flag;
		}

		DateTime[] times = new DateTime[2] { term.startAt, term.endAt };
		// spriteTimes[0] gets the start time and spriteTimes[1] the end time, so at least two
		// entries are needed. Each field splits into tens and ones: month 9 gives Time0 and Time9,
		// and minute 45 gives Time4 and Time5.
		for (int i=0;i<2;i++)
		{
			this.spriteTimes[i].month1.spriteName = "Time" + (times[i].Month / 10 % 10);
			this.spriteTimes[i].month0.spriteName = "Time" + (times[i].Month % 10);

			this.spriteTimes[i].day1.spriteName = "Time" + (times[i].Day / 10 % 10);
			this.spriteTimes[i].day0.spriteName = "Time" + (times[i].Day % 10);

			this.spriteTimes[i].hour1.spriteName = "Time" + (times[i].Hour / 10 % 10);
			this.spriteTimes[i].hour0.spriteName = "Time" + (times[i].Hour % 10);

			this.spriteTimes[i].minute1.spriteName = "Time" + (times[i].Minute / 10 % 10);
			this.spriteTimes[i].minute0.spriteName = "Time" + (times[i].Minute % 10);
		}

		this.spriteSingleRank.SetSprite(tempSingleRank, isCheckRankAward);
		this.spriteTeamRank.SetSprite(tempTeamRank, isCheckTeamRankAward);
		this.spriteInnerRank.SetSprite(tempInnerRank, isCheckRankInAward);
		// Class points always use the silver set.
		this.spriteClassPoints.SetSprite(tempClassPoints, false);

		// Icons 0, 1 and 2 follow the individual, team and in-team award flags, so the array needs
		// at least three entries.
		this.spriteAwardIcon[0].gameObject.SetActive(isCheckRankAward);
		this.spriteAwardIcon[1].gameObject.SetActive(isCheckTeamRankAward);
		this.spriteAwardIcon[2].gameObject.SetActive(isCheckRankInAward);

		Debug.Log("RankingResult.RunInit() E");
		yield break;
	}

	internal IEnumerator RunEnd( )
	{
		yield break;
	}

	//================================================================================
	// IMenuDisp
	//================================================================================
	public void ReqDisp( bool blIn )
	{
		ReqDisp( blIn, 0.0f );
	}

	public void ReqDisp( bool blIn, float addDelay )
	{
		Debug.Log( "RaidResultMenu.ReqDisp() S in:" + blIn );

		if ( blIn == true )
		{
			ChangeScene(SceneIndex.Result);
		}
		else
		{

		}

		Debug.Log( "RaidResultMenu.ReqDisp() E" );
	}

	public void ReqDispIn( )
	{
		ReqDisp( true, 0.0f );
	}

	public void ReqDispIn( float addDelay )
	{
		ReqDisp( true, addDelay );
	}

	public void ReqDispOut( )
	{
		ReqDisp( false, 0.0f );
	}

	public void ReqDispOut( float addDelay )
	{
		ReqDisp( false, addDelay );
	}

	public bool IsDispInEnd()
	{
		return false;
	}

	public bool IsDispOutEnd()
	{
		return false;
	}

	//----------------------------------------------
	// シーン切替
	//----------------------------------------------
	private void ChangeScene(SceneIndex index)
	{
		this.sceneIndex = index;

		if (this.sceneIndex == SceneIndex.Result)
		{
			this.titleTween.ReqDispIn();
			this.windowTween.ReqDispIn();
		}
		else
		{
			this.titleTween.ReqDispOut();
			this.windowTween.ReqDispOut();
		}

		// Every box collider under the window is disabled except those whose object name contains
		// Mask, so its buttons ignore input while the tween plays. OnTweenEnd re-enables the same
		// set.
		BoxCollider[] bcs = this.windowTween.gameObject.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider bc in bcs)
		{
			if(bc.gameObject.name.IndexOf("Mask") >= 0)
				continue;
			bc.enabled = false;
		}
	}

	//----------------------------------------------
	// ボタンイベント
	//----------------------------------------------
	// 次へ
	public void OnEventNextScene()
	{
		Debug.Log("ClassAward.OnEventNextScene() S");

		// From Result this moves to ResultOut and plays the tweens out; from ResultOut the next
		// index equals Num, so further calls do nothing.
		if ((int)sceneIndex + 1 < (int)SceneIndex.Num)
		{
			ChangeScene((SceneIndex)sceneIndex + 1);
		}

		Debug.Log("ClassAward.OnEventNextScene() E");
	}

	// TweenEnd
	public void OnTweenEnd()
	{
		BoxCollider[] bcs = this.windowTween.gameObject.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider bc in bcs)
		{
			if(bc.gameObject.name.IndexOf("Mask") >= 0)
				continue;
			bc.enabled = true;
		}
	}

	// 閉じる
	public void OnClosed()
	{
		// Invokes the subscribers to closeButtonCallBack; with none attached, nothing happens.
		if (this.closeButtonCallBack != null)
		{
			this.closeButtonCallBack();
		}
	}
}
