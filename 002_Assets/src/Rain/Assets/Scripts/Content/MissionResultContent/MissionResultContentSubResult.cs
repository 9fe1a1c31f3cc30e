/*
 * Plays the mission result sequence: the mission achievement gauge, then experience and player
 * level-ups, then class points and job level-ups, friend points, gil, and finally either the term
 * ranking or the class point ranking. Init copies a ResultInfo into counter fields, fills labels
 * and builds the new-rank digit sprites, and ReqDisp slides the group in. OnTweenDispGroupGet puts
 * the machine into State.Start once the slide-in reports dispIn. From then on, every Update runs
 * UpdateState, which advances on elapsed time, animation ends or closed dialogs, and then
 * UpdateObjects, which copies the counters into the widgets. SetState runs each state's entry
 * actions and may chain straight into another state.
 */
using System;
using UnityEngine;

/// <summary>
/// ミッションリザルト画面サブ
/// 獲得経験値・レベルアップ・任務達成率演出
/// </summary>
[System.Serializable]
internal sealed class MissionResultContentSubResult : MonoBehaviour
{
	// 共通設定
	[SerializeField]
    MissionResultContent content;
	/// <summary>
	/// Given Setup(false) as the last step of Init.
	/// </summary>
	[SerializeField]
	ContentAllSetter contentAllSetter;

	// 演出グループ
	[SerializeField]
	TweenPosSprite tweenGroupGet;

	// 任務ゲージ
	[SerializeField]
	UILabel labelMission;
	[SerializeField]
	UIFilledSprite spriteAchievementBar;
	[SerializeField]
	UILabel labelAchievementNum;

	// 達成時メッセージ
	[SerializeField]
	GameObject	missionAchievementMessage;

	// 経験値ゲージ
	[SerializeField]
	UIFilledSprite spriteExpBar;
	// 戦技経験値ゲージ
	[SerializeField]
	UIFilledSprite spriteJobExpBar;
	/// <summary>
	/// Shows getExp cast to int, and is refreshed every frame by UpdateObjects.
	/// </summary>
	[SerializeField]
	MenuNumberSprite spriteNumberGetExpPoint = null;
	[SerializeField]
	MenuNumberSprite spriteNumberCurrentLevel = null;
	[SerializeField]
	MenuNumberSprite spriteNumberCurrentJobLevel = null;
	/// <summary>
	/// Remaining experience to the next level; RenewLevelExpGauge sets it to 0 once the player is
	/// at the level cap.
	/// </summary>
	[SerializeField]
	MenuNumberSprite spriteNumberLevelNeedExpPoint = null;
	[SerializeField]
	MenuNumberSprite spriteNumberJobLevelNeedExpPoint = null;
	// Next欄
	[SerializeField]
	GameObject groupLevelNextLevel = null;
	/// <summary>
	/// RenewActive shows this group below the job level cap and the matching LimitOver group at or
	/// above it.
	/// </summary>
	[SerializeField]
	GameObject groupJobLevelNextLevel = null;
	// Limit over欄
	[SerializeField]
	GameObject groupLevelLimitOver = null;
	[SerializeField]
	GameObject groupJobLevelLimitOver = null;
	// リミットオーバー分の獲得経験値
	[SerializeField]
	MenuNumberSprite spriteNumberLimitOverExpPoint = null;
	/// <summary>
	/// Class points gained past the job level cap, drawn from currentLimitOverJobExp.
	/// </summary>
	[SerializeField]
	MenuNumberSprite spriteNumberLimitOverJobExpPoint = null;
	// 獲得クラスポイント
	[SerializeField]
	MenuNumberSprite spriteNumberGetClassPoint = null;
	// 獲得フレンドポイント
	[SerializeField]
	MenuNumberSprite spriteNumberGetFriendPoint = null;
	// 獲得ギル
	[SerializeField]
	MenuNumberSprite spriteNumberGetGill = null;


	// アビリティボーナス
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animAbilityBonus = null;
	/// <summary>
	/// Slid in once, together with the start of animAbilityBonus, when the GetGil state is entered.
	/// </summary>
	[SerializeField]
	MenuTween tweenAbilityBonus = null;
	[SerializeField]
	MenuNumberSprite spriteNumberAbilityBonus = null;
	[SerializeField]
	MenuNumberSprite spriteNumberAbilityKillCount = null;
	[SerializeField]
	UISprite spriteAbilityKill = null;
	/// <summary>
	/// Moved sideways by the width change of spriteAbilityKill when that sprite switches to its
	/// plural form, so the bracket stays next to it.
	/// </summary>
	[SerializeField]
	UISprite spriteAbilityKillParenthesisRight = null;


	// サイトボーナス
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animSightBonus = null;
	/// <summary>
	/// Slid in once, together with the start of animSightBonus, when GetExpAndAddExp is entered and
	/// the sight bonus is visible.
	/// </summary>
	[SerializeField]
	MenuTween tweenSightBonus = null;
	[SerializeField]
	MenuNumberSprite spriteNumberSightBonus = null;
	[SerializeField]
	MenuNumberSprite spriteNumberSightKillCount = null;
	[SerializeField]
	UISprite spriteSightKill = null;
	[SerializeField]
	UISprite spriteSightKillParenthesisRight = null;

	// 戦技アイコン
	[SerializeField]
	UISprite spriteJobIcon = null;

	// 期間内ランキンググループ
	[SerializeField]
	GameObject groupInTermRankingTitle = null;
	/// <summary>
	/// RenewActive shows both in-term groups only when isEnableRanking is set, and shows the
	/// out-term groups in every other case.
	/// </summary>
	[SerializeField]
	GameObject groupInTermRankingWindow = null;
	// 期間外ランキンググループ
	[SerializeField]
	GameObject groupOutTermRankingTitle = null;
	[SerializeField]
	GameObject groupOutTermRankingWindow = null;
	// ランキングラベル
	[SerializeField]
	UILabel labelInTermRankingTitle = null;
	[SerializeField]
	UILabel labelInTermRankingRestTime = null;
	[SerializeField]
	UILabel labelOutTermRankingTitle = null;
	[SerializeField]
	UILabel labelOutTermRankingRestTime = null;
	// 期間内チーム順位
	[SerializeField]
	MenuNumberSprite spriteNumberInTeamOldRank = null;
	/// <summary>
	/// SetNewRankFigureSprite creates the digit sprites as children of this root and then moves the
	/// root so that the row is centred.
	/// </summary>
	[SerializeField]
	GameObject objectInTeamNewRankRoot = null;
	[SerializeField]
	UISprite spriteInTeamNewRankBg = null;
	[SerializeField]
	UISprite spriteInTeamRankUpArrow = null;
	[SerializeField]
	UISprite spriteInTeamRankDownArrow = null;
	[SerializeField]
	UISprite spriteInTeamRankUpText = null;
	[SerializeField]
	UISprite spriteInTeamRankDownText = null;
	/// <summary>
	/// The ranking states advance only when this animation reports IsEndAnimation, or when the skip
	/// flag is set.
	/// </summary>
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animInTeamOldRank = null;
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animInTeamNewRank = null;
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animInTeamRankChange = null;
	// 期間内個人順位
	[SerializeField]
	MenuNumberSprite spriteNumberPersonalOldRank = null;
	[SerializeField]
	GameObject objectPersonalNewRankRoot = null;
	[SerializeField]
	UISprite spritePersonalNewRankBg = null;
	[SerializeField]
	UISprite spritePersonalRankUpArrow = null;
	[SerializeField]
	UISprite spritePersonalRankDownArrow = null;
	[SerializeField]
	UISprite spritePersonalRankUpText = null;
	[SerializeField]
	UISprite spritePersonalRankDownText = null;
	/// <summary>
	/// Starts the ranking chain, because DispRank forwards to the personal old rank first.
	/// </summary>
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animPersopnalOldRank = null;
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animPersopnalNewRank = null;
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animPersopnalRankChange = null;
	// クラスポイント個人順位
	[SerializeField]
	GameObject objectClassPointNewRankRoot = null;
	/// <summary>
	/// Used only when ranking is off: DispRank jumps straight to this animation, and the sequence
	/// ends when it finishes.
	/// </summary>
	[SerializeField]
	MissionResultContentAlphaScaleAnimation animClassPointNewRank = null;

	//----------------------------------------------------
	// ここから個別変数
	//----------------------------------------------------
	// スタート
	private bool blStart = false;

	// ステート
	private enum State
	{
		/// <summary>
		/// Initial value; UpdateState has no case for it, so nothing moves until
		/// SetState(State.Start) is called.
		/// </summary>
		None = 0,
		Start,
		AddMissionAchievement,		// 任務達成率増加
		MissionAchievementMessage,	// 任務達成率100%達成時
		GetExpAndOtherPoint,		// 任務達成率演出中に獲得経験値等の表示
		GetExpAndAddExp,			// 経験値演出
		/// <summary>
		/// Waits for the level-up dialog created on entry to stop running.
		/// </summary>
		LevelUpDialog,				// Lv up
		LevelUpTutorial,			// チュートリアル時
		GetClassPointAndAddJobExp,	// 戦技経験値演出
		JobLevelUpDialog,			// 戦技Lv up
		GetFriendPoint,				// friend point
		GetGil,						// gil
		/// <summary>
		/// Pass-through state: on entry SetState forwards at once, so it never lasts into a frame.
		/// </summary>
		DispRank,					// ランキング順位まとめ
		DispInTeamOldRank,			// 期間内チーム順位前出し
		DispInTeamNewRank,			// 期間内チーム順位後出し
		DispInTeamRankChange,		// 期間内チーム順位上昇下降
		DispPersomalOldRank,		// 期間内個人順位前出し
		DispPersomalNewRank,		// 期間内個人順位後出し
		DispPersomalRankChange,		// 期間内個人順位上昇下降
		DispClassPointNewRank,		// WEEK／SEASONクラスポイント順位
		/// <summary>
		/// On entry it enables the common button, or starts the tutorial navigation chain on the
		/// first tutorial pass.
		/// </summary>
		End,
	};
	/// <summary>
	/// Change this only through SetState, which also resets stateElapsedTime and runs the entry
	/// actions.
	/// </summary>
	private State				state			= State.None;
	/// <summary>
	/// UpdateState adds Time.deltaTime to this before its switch; the timed states compare it with
	/// MissionAchievementAddTime or ExpGetTime plus StateIntervalTime.
	/// </summary>
	private float				stateElapsedTime= 0.0f;					// ステート開始からの経過時間
	internal readonly	int		GetExpPointDigit			= 7;
	internal readonly	int		CurrentExpPointDigit		= 5;
	internal readonly	int		NextExpPointDigit			= 5;
	internal readonly	int		LevelDigit					= 3;
	/// <summary>
	/// Maximum digit count passed to SetNewRankFigureSprite; a rank with more digits keeps only its
	/// low seven digits.
	/// </summary>
	internal readonly	int		RankPointDigit				= 7;
	/// <summary>
	/// Replaced in Start by the job of the current raid status; the job level bounds and the icon
	/// depend on it.
	/// </summary>
	private Job					jobId						= Job.Knight;

	// ステート間の時間
	internal static readonly	float	StateIntervalTime		= 0.1f;
	// 任務達成率演出時間
	internal static readonly	float	MissionAchievementAddTime	= 0.2f;
	// 獲得経験値演出時間
	internal static readonly	float	ExpGetTime					= 0.2f;

	// ゲームの必要情報
	private MissionResultContent.ResultInfo	resultInfo			= null;

	// 任務ゲージ情報
	private float				achievementRatio		= 0.0f;		// 1.0が最大

	// 演出用変動値
	private long				getExp					= 0;		// 獲得経験値
	private long				getGill					= 0;		// 獲得ギル
	private int					getFriendPoint			= 0;		// 獲得フレンドポイント
	private int					getClassPoint			= 0;		// 獲得クラスポイント
	/// <summary>
	/// Copied from resultInfo only when the bonus gil and the kill count are both positive;
	/// otherwise 0.
	/// </summary>
	private int					getAbilityBonusGill		= 0;		// アイリティボーナスによるギル獲得額
	private int					abilityKillCount		= 0;		// アビリティボーナスを発揮させた行動の回数
	/// <summary>
	/// Gates the ability bonus animation when GetGil is entered.
	/// </summary>
	private bool				abilityBonusVisible		= false;
	private int					getSightBonusClassPoint	= 0;		// サイトスキルによるクラスポイント獲得額
	private int					sightKillCount			= 0;		// サイトスキルを発揮させた行動の回数
	/// <summary>
	/// Gates the sight bonus animation when GetExpAndAddExp is entered.
	/// </summary>
	private bool				sightBonusVisible		= false;

	// ランキング用変動値
	private int					inTeamOldRank			= 0;
	/// <summary>
	/// A rank missing from the server data becomes 0; the arrows compare old with new, so a smaller
	/// new number counts as a rise.
	/// </summary>
	private int					inTeamNewRank			= 0;
	private int					personalOldRank			= 0;
	private int					personalNewRank			= 0;
	/// <summary>
	/// Taken from resultInfo.classPointRankingAfterRank and drawn once by SetClassPointRanking.
	/// </summary>
	private int					classPointNewRank		= 0;

	// 経験値ゲージ演出
	private long				currentAddExp			= 0;		
	/// <summary>
	/// Experience still to be fed into the gauge; starts at resultInfo.getExp and counts down to 0
	/// as the gauge fills.
	/// </summary>
	private long				restAddExp				= 0;
	/// <summary>
	/// Experience accumulated beyond the player level cap; shown only while currentLevel is at or
	/// above maxLevel.
	/// </summary>
	private long				currentLimitOverExp		= 0;
	
	// クラスポイントゲージ演出
	private long				currentAddJobExp		= 0;		
	/// <summary>
	/// Class points still to be fed into the job gauge; counts down from resultInfo.getClassPoint.
	/// </summary>
	private long				restAddJobExp			= 0;
	/// <summary>
	/// Class points accumulated past the job level cap, shown only there.
	/// </summary>
	private long				currentLimitOverJobExp	= 0;
	
	// Lv
	private int					currentLevel			= 0;		// プレイヤーLv
	/// <summary>
	/// Goes up by one each time a job level-up dialog closes.
	/// </summary>
	private int					currentJobLevel			= 0;		// 戦技Lv

	/// <summary>
	/// Created when MissionAchievementMessage is entered; destroyed after it reports IsEnd, or by
	/// ReqDispOut.
	/// </summary>
	private MissionResultContentMessage	missionResultMessage	= null;

	/// <summary>
	/// Holds the player or job level-up dialog while it is shown; UpdateState removes and destroys
	/// it when it stops running.
	/// </summary>
	private LevelupDialogAdditionalContent	levelupDialog		= null;
	
	/// <summary>
	/// Pairs a key with a field name and a flag for integer values.
	/// </summary>
	private class ParamData
	{
		internal string		key			= null;
		internal string		valueFieldName= null;
		internal bool		isIntValue	= false;
		
		/// <summary>
		/// This two-argument form sets isIntValue to true.
		/// </summary>
		public ParamData(string key, string valueFieldName)
		{
			this.key				= key;
			this.valueFieldName		= valueFieldName;
			this.isIntValue			= true;
		}
		
		public ParamData(string key, string valueFieldName, bool isIntValue)
		{
			this.key				= key;
			this.valueFieldName		= valueFieldName;
			this.isIntValue			= isIntValue;
		}
	};

	/// <summary>
	/// Read from the MAX_PC_LEVEL constant; currentLevel below it means the gauge counts towards a
	/// next level, otherwise the limit-over display is used.
	/// </summary>
	private int		maxLevel = 0;
	/// <summary>
	/// Lower bound for GetLevelExpMax; a level below it yields a requirement of 0.
	/// </summary>
	private int		minLevel = 0;
	// 現在のステートで開始時のLv
	private int		beforeLevel = 0;
	// 現在のステートで演出するLv
	private int		afterLevel = 0;
	/// <summary>
	/// Per-job cap, so it is read in Start only after jobId is set.
	/// </summary>
	private int		maxJobLevel = 0;
	private int		minJobLevel = 0;
	/// <summary>
	/// Before and after levels handed to the job level-up dialog; set when the job gauge fills.
	/// </summary>
	private int		beforeJobLevel = 0;
	private int		afterJobLevel = 0;

	// ランキング表示の有無
	private bool	isEnableRanking = false;

	// ナビゲーションステップ
	private	int		naviStep = 0;
	/// <summary>
	/// Lets the End state start the tutorial navigation chain only once; a later End enables the
	/// common button directly.
	/// </summary>
	private	bool	isDispTutorialNavi = false;

	// 演出スキップフラグ
	private bool	isSkipFlag = false;

	/// <summary>
	/// Two slots, because tutorial step 4 points at two widgets at once; all slots are destroyed
	/// before each later navigation text.
	/// </summary>
	private GameObject[] fingerObjects = new GameObject[2];

	//----------------------------------------------------
	void Start()
	{
		// contextがnullの場合はエディタで確認中のため動かさない
		if(content == null){	return;		}
		
		// Init_か最初から実行の場合、スキップ
		if(blStart)
		{
			// Init and ReqDisp call Start directly, so whichever call comes first, one of these or
			// Unity's own, does the setup; every later call stops here.
			return;
		}

		Debug.Log("MissionResultContentSubResult.Start() S");

		// 世界Lv管理 start -
		minLevel = PcLevelDatabase.GetMinLevel();
		// A level equal to or above this value is shown as limit-over instead of as progress
		// towards a next level.
		maxLevel = Database<GameConstantDatabase, GameConstantData>.Get("MAX_PC_LEVEL").IntValue;

		// Must run before the job level bounds are read, because minJobLevel and maxJobLevel are
		// looked up per job.
		jobId = GameManager.RaidStatusData.ReferenceValue.user_raid.job_id;
		minJobLevel = JobLevelDatabase.GetMinLevel(jobId);
		maxJobLevel = JobLevelDatabase.GetMaxLevel(jobId);
		// 世界Lv管理 end -

		MenuUtility.InitTweenPosSprite(tweenGroupGet, 0, -GlobalDefinition.VIRTUAL_SCREEN_SIZE_Y_BOTTOM_BEZEL);

		// 演出前のボタン等の透明度を0にしておく
		Utility.SetActiveWithChildren(tweenGroupGet.gameObject, false);

		// Hides the mask, which is turned on only while the achievement message is shown.
		content.ReqDispMask(false);

		// Set last, so a call that returns early leaves the guard unset.
		blStart = true;
		Debug.Log("MissionResultContentSubResult.Start() E");
	}

	//----------------------------------------------------
	void Update()
	{
		// ステート管理
		UpdateState();


		// 実際の表示物の更新
		UpdateObjects();
	}
	
	//----------------------------------------------------
	// 表示物の更新
	void UpdateObjects()
	{
		// 任務ゲージ更新
		spriteAchievementBar.fillAmount	= achievementRatio;
		// The percentage is rounded to the nearest integer, for example a ratio of 2/3 gives 67.
		labelAchievementNum.text		= string.Format(MenuUtility.GetText("C_MENU_MISSIONRESULT_MISSION_ACHIEVEMENT_RATIO", Mathf.RoundToInt(achievementRatio * 100)));

		// 経験値
		spriteNumberGetExpPoint.Value	= (int)getExp;

		// レベルと経験値ゲージ更新
		RenewLevelExpGauge();
		// Written after RenewLevelExpGauge, so the number and the gauge both reflect the same
		// currentLevel.
		spriteNumberCurrentLevel.Value = currentLevel;
		// クラスポイントと戦技経験値ゲージ更新
		RenewJobLevelExpGauge();
		spriteNumberCurrentJobLevel.Value = currentJobLevel;
		// getGill is a long and is narrowed to int for the number sprite.
		spriteNumberGetGill.Value = (int)getGill;

		// クラスポイント
		spriteNumberGetClassPoint.Value	= getClassPoint;

		// フレンドポイント
		spriteNumberGetFriendPoint.Value = getFriendPoint;

		// アビリティボーナス
		spriteNumberAbilityBonus.Value = getAbilityBonusGill;
		spriteNumberAbilityKillCount.Value = abilityKillCount;
		// With more than one kill, the label switches to its plural sprite, and the right bracket
		// is shifted by the difference in pixel-perfect width so it stays beside the label.
		if(abilityKillCount > 1)
		{
			int beforeWidth = spriteAbilityKill.width;
			spriteAbilityKill.spriteName = "AbilityBonusKills";
			spriteAbilityKill.MakePixelPerfect();
			int afterWidth = spriteAbilityKill.width;
			spriteAbilityKillParenthesisRight.transform.localPosition += new Vector3(afterWidth - beforeWidth, 0, 0);
		}

		// サイトスキルボーナス
		spriteNumberSightBonus.Value = getSightBonusClassPoint;
		spriteNumberSightKillCount.Value = sightKillCount;
		// Same plural-label and bracket adjustment as for the ability bonus.
		if(sightKillCount > 1)
		{
			int beforeWidth = spriteSightKill.width;
			spriteSightKill.spriteName = "ShightBonusKills";
			spriteSightKill.MakePixelPerfect();
			int afterWidth = spriteSightKill.width;
			spriteSightKillParenthesisRight.transform.localPosition += new Vector3(afterWidth - beforeWidth, 0, 0);
		}
		
		// 期間内チーム順位
		spriteNumberInTeamOldRank.Value		= inTeamOldRank;
		
		// 期間内個人順位
		spriteNumberPersonalOldRank.Value	= personalOldRank;
	}

	//----------------------------------------------------
	internal void Init(MissionResultContent.ResultInfo resultInfo)
	{
		// Runs the one-time setup first, because the code below needs jobId, maxLevel and
		// maxJobLevel.
		Start();
		this.resultInfo					= resultInfo;

		// 任務名
		{
			// A normal mission shows its own title and an achievement ratio; a raid shows the raid
			// name with its level and a full gauge.
			if(!resultInfo.raidMission)
			{
				MissionData missionData = Database<MissionDatabase, MissionData>.Get(resultInfo.missionId);
				labelMission.text		= MenuUtility.GetText("C_MENU_MISSIONRESULT_MISSION_TITLE", missionData.name);
				
				// 任務－前回の達成率
				achievementRatio = 0.0f;
				
				// With an empty status list the gauge starts at 0.
				if(GameManager.MissionStatuses.ListItemCount > 0)
				{
					MissionStatusData missionStatusData = GameManager.MissionStatuses.GetListItemAtType(resultInfo.missionId);
					
					// succeeded_count already includes this clear, so one is taken off for the
					// starting point; for example 3 successes and a clear_time of 5 give 0.4,
					// which AddMissionAchievement later raises to 0.6.
					achievementRatio = (float)(missionStatusData.succeeded_count - 1) / (float)missionData.clear_time;
					achievementRatio = Mathf.Clamp(achievementRatio,  0.0f ,1.0f);
				}
			}
			else
			{
				// If the raid id is not in the database, the mission label keeps its previous
				// text.
				if(Database<RaidDatabase, RaidData>.ContainsId(resultInfo.raidId))
				{
					string missionTitle		= Database<RaidDatabase, RaidData>.Get(resultInfo.raidId).name;
					string level			= MenuUtility.GetText("C_MENU_COMMON_LV");
					labelMission.text		= missionTitle + " " + level + resultInfo.raidLevel;
				}

				// A raid always shows a full gauge, and AddMissionAchievement skips straight to
				// the experience step for raids.
				achievementRatio = 1.0f;
			}
		}
		
		// ランキング表示の有無
		isEnableRanking = resultInfo.termRankingData != null && resultInfo.termRankingData.term_ranking_id.HasValue;

		// ランキング
		if(isEnableRanking)
		{
			// ランキング名
			labelInTermRankingTitle.text = string.Empty;
			
			// Repeats the isEnableRanking test.
			if(resultInfo.termRankingData != null && resultInfo.termRankingData.term_ranking_id.HasValue)
			{
				TermRankingData termRanking = Database<TermRankingDatabase, TermRankingData>.Get(resultInfo.termRankingData.term_ranking_id.Value);
				labelInTermRankingTitle.text = termRanking.name;
				// Remaining time is the term's endAt minus server time; after the end, each
				// negative part is raised to 0, so for example ending two hours ago shows 0 days,
				// 0 hours and 0 minutes.
				TimeSpan curTime = termRanking.endAt - GameManager.ServerTime;
				int curTimeDay = curTime.Days;
				int curTimeHour = curTime.Hours;
				int curTimeMinute = curTime.Minutes;
				if( curTimeDay < 0 ){ curTimeDay = 0; }
				if( curTimeHour < 0 ){ curTimeHour = 0; }
				if( curTimeMinute < 0 ){ curTimeMinute = 0; }
				string restTime = MenuUtility.GetText( "C_MENU_COMMON_REST_TIME_DHM", curTimeDay, curTimeHour, curTimeMinute );
				labelInTermRankingRestTime.text = MenuUtility.GetText("C_MENU_MISSIONRESULT_TERM_RANKING_END_REST_TIME", restTime);
			}
		}
		// クラスポイント
		else
		{
			// Class point ranking branch: it shows the time left until the current phase ends.
			labelOutTermRankingTitle.text = MenuUtility.GetText("C_MENU_MISSIONRESULT_CLASS_POINT_RANKING");

			int		curTimeDay	= 0;
			int		curTimeHour	= 0;
			int		curTimeMinute= 0;
			string	restTime	= null;

			// The current phase id selects the PhaseData.
			int courseId	= GameManager.GamePhaseId;
			PhaseData phaseData = Database<PhaseDatabase, PhaseData>.Get( courseId );
			string endTimeText;
			// The end time is the phase's own end_at when it is set; otherwise the next phase's
			// start_at in the same cour; and if there is no next phase, this phase's start_at.
			if( string.IsNullOrEmpty( phaseData.end_at ) == false )
			{
				// phase直値
				endTimeText = phaseData.end_at;
			}
			else
			{
				// 次のphaseのstart_at
				int gameCour = GameManager.GameCour;
				int gamePhase = GameManager.GamePhase + 1;
				PhaseData nextPhaseData= PhaseDatabase.GetData(gameCour, gamePhase);

				// cour終了後
				if(nextPhaseData != null)
				{
					endTimeText = nextPhaseData.start_at;
				}
				// cour終了
				else
				{
					endTimeText = phaseData.start_at;
				}
			}
			DateTime	curTime		= GameManager.ServerTime;
			// The text must match yyyy/MM/dd HH:mm:ss exactly, or ParseExact throws a
			// FormatException; the time is read and kept as UTC.
			DateTime	endTime		= DateTime.ParseExact(endTimeText, "yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
			// If the end time has already passed, all three parts stay 0.
			if( curTime < endTime)
			{
				TimeSpan curToEndTime = endTime - curTime;

				curTimeDay		= curToEndTime.Days;
				curTimeHour		= curToEndTime.Hours;
				curTimeMinute	= curToEndTime.Minutes;
			}
			if( curTimeDay < 0 ){ curTimeDay = 0; }
			if( curTimeHour < 0 ){ curTimeHour = 0; }
			if( curTimeMinute < 0 ){ curTimeMinute = 0; }
			restTime		= MenuUtility.GetText("C_MENU_COMMON_REST_TIME_DHM", curTimeDay, curTimeHour, curTimeMinute );
			labelOutTermRankingRestTime.text = MenuUtility.GetText("C_MENU_MISSIONRESULT_CLASS_CHANGE_REST_TIME", restTime);
		}

		// 獲得経験値
		getExp					= 0;
		
		// 獲得ギル
		getGill					= 0;
		
		getFriendPoint			= 0;
		
		getClassPoint			= 0;
		
		// プレイヤーLv取得
		currentAddExp			= resultInfo.getExpBeforeLevelExp;
		// The whole gain is animated into the gauge; getExp was reset to 0 above and grows in step
		// with it.
		restAddExp				= resultInfo.getExp;
		currentLevel			= resultInfo.getExpBeforeLevel;
		// At or above the cap, the experience already held at this level is the starting
		// limit-over amount.
		if(currentLevel < maxLevel)
		{
			currentLimitOverExp		= 0;
		}
		else
		{
			currentLimitOverExp		= currentAddExp;
		}

		// 戦技Lv取得
		currentAddJobExp		= resultInfo.getClassPointBeforeClassPoint;
		// getClassPointBeforeClassPoint is a running total, so the requirement of each lower job
		// level is taken off it to get the progress inside the current level; for example a total
		// of 250 at job level 3, with requirements of 100 and 120, leaves 30.
		for(int i = 1; i <resultInfo.getClassPointBeforeJobLevel; i++)
		{
			currentAddJobExp	-= JobLevelDatabase.GetNextClassPoint(jobId, i);
		}
		restAddJobExp			= resultInfo.getClassPoint;
		currentJobLevel			= resultInfo.getClassPointBeforeJobLevel;
		if(currentJobLevel < maxJobLevel)
		{
			currentLimitOverJobExp	= 0;
		}
		else
		{
			// At the job cap, the progress inside the level becomes the starting limit-over
			// amount.
			currentLimitOverJobExp	= currentAddJobExp;
		}
		
		// 戦技アイコン
		spriteJobIcon.spriteName = MenuUtility.GetJobIconName(jobId);
		// The icon is resized to its sprite after the name changes.
		spriteJobIcon.MakePixelPerfect();

		MissionResultTermRankingData termRankingData = resultInfo.termRankingData;
		if(termRankingData != null)
		{
			// A rank the server left empty becomes 0.
			inTeamOldRank			= termRankingData.ranking_before.rank_in_team.HasValue ? termRankingData.ranking_before.rank_in_team.Value : 0;
			inTeamNewRank			= termRankingData.ranking_after.rank_in_team.HasValue ? termRankingData.ranking_after.rank_in_team.Value : 0;
			personalOldRank			= termRankingData.ranking_before.user_rank.HasValue ? termRankingData.ranking_before.user_rank.Value : 0;
			personalNewRank			= termRankingData.ranking_after.user_rank.HasValue ? termRankingData.ranking_after.user_rank.Value : 0;
		}
		// ダミー
		else
		{
			inTeamOldRank			= 10;
			inTeamNewRank			= 1;
			personalOldRank			= 10;
			personalNewRank			= 1;
		}
		// The class point rank is copied whether or not term ranking data exists.
		classPointNewRank			= resultInfo.classPointRankingAfterRank;
		
		// The ability bonus appears only when the gil and the kill count are both positive;
		// otherwise all three fields are reset.
		if(resultInfo.abilityBonusGill > 0 && resultInfo.abilityKillCount > 0)
		{
			getAbilityBonusGill = (int)resultInfo.abilityBonusGill;
			abilityKillCount	= resultInfo.abilityKillCount;
			abilityBonusVisible	= true;
		}
		else
		{
			getAbilityBonusGill = 0;
			abilityKillCount	= 0;
			abilityBonusVisible	= false;
		}
		
		// The sight bonus follows the same rule, using class points instead of gil.
		if(resultInfo.sightBonusClassPoint > 0 && resultInfo.sightKillCount > 0)
		{
			getSightBonusClassPoint = (int)resultInfo.sightBonusClassPoint;
			sightKillCount			= resultInfo.sightKillCount;
			sightBonusVisible		= true;
		}
		else
		{
			getSightBonusClassPoint = 0;
			sightKillCount			= 0;
			sightBonusVisible		= false;
		}

		// The new-rank numbers are built here as child sprites, so they are ready before their
		// animations are switched on.
		SetInTeamRanking();
		SetPersonalRanking();
		SetClassPointRanking();
		// The result group is hidden until ReqDisp slides it in.
		Utility.SetActiveWithChildren(tweenGroupGet.gameObject, false);
		content.ReqDispMask(false);

		// Every animation is reset and switched off here; the matching SetState case switches it
		// back on and starts it once.
		animAbilityBonus.Init();
		animAbilityBonus.gameObject.SetActive(false);
		
		animSightBonus.Init();
		animSightBonus.gameObject.SetActive(false);

		animInTeamOldRank.Init();
		animInTeamOldRank.gameObject.SetActive(false);
		animInTeamNewRank.Init();
		animInTeamNewRank.gameObject.SetActive(false);
		animInTeamRankChange.Init();
		animInTeamRankChange.gameObject.SetActive(false);

		animPersopnalOldRank.Init();
		animPersopnalOldRank.gameObject.SetActive(false);
		animPersopnalNewRank.Init();
		animPersopnalNewRank.gameObject.SetActive(false);
		animPersopnalRankChange.Init();
		animPersopnalRankChange.gameObject.SetActive(false);

		animClassPointNewRank.Init();
		animClassPointNewRank.gameObject.SetActive(false);

		// The final call of the setup.
		contentAllSetter.Setup(false);
	}

	//----------------------------------------------------
	internal void End()
	{
	}
	
	//----------------------------------------------------
	
	public void OnDestroy()
	{
		// Only the reference to the message prefab is dropped; the object instantiated from it is
		// handled by missionResultMessage.
		missionAchievementMessage = null;
	}

	/// <summary>
	/// Slides the group in; the sequence itself starts only when OnTweenDispGroupGet sees the tween
	/// in its dispIn state.
	/// </summary>
	internal void ReqDispIn()
	{
		ReqDisp(true);
	}

	internal void ReqDispOut()
	{
		// Entering End enables the common button, or starts the tutorial navigation chain, before
		// the group slides out.
		SetState(State.End);
		content.ReqDispMask(false);

		// MissionResultMessage削除
		if(missionResultMessage != null)
		{
			// Removes an achievement message that may still be on screen.
			GameObject.Destroy(missionResultMessage.gameObject);
		}

		// Slides the group out and refreshes the widgets with their current values.
		ReqDisp(false);
	}
	
	internal void ReqDisp(bool blIn)
	{
		Debug.Log("MissionResultContentSubResult.ReqDisp() S");

		// Makes sure the one-time setup has run even if Unity has not called Start yet.
		Start();
		// Starts the slide with a delay of 0, in or out according to blIn.
		tweenGroupGet.OnMove(blIn, 0.0f);
		// Sets visibility before the first UpdateObjects, so that the ranking and limit-over
		// groups match the data from the first frame.
		RenewActive();
		
		// 表示の初期化
		UpdateObjects();

		Debug.Log("MissionResultContentSubResult.ReqDisp() E");
	}

	private void SetState(State setState)
	{
		// Sets the new state and resets the timer before the entry action runs; several cases call
		// SetState again, so one call can pass through several states in a single frame, for
		// example DispRank followed by DispPersomalOldRank.
		state	= setState;
		stateElapsedTime = 0.0f;
		
		switch(state)
		{
		case State.Start:
			// In the tutorial the machine stays in Start showing a navigation text; UpdateState
			// moves on once the navigation menu is gone.
			if(content.isTutorial)
			{
				content.StartNaviText("C_TUTORIAL_MISSION_RESULT_RESULT_TEXT_01");
			}
			else
			{
				SetState(State.AddMissionAchievement);
			}
			break;
		case State.AddMissionAchievement:
			// SE
			if(achievementRatio < 1.0f)
			{
				// No sound plays when the gauge is already full.
				SoundUtility.PlaySE("MENU_RESULT_RANK");
			}
			break;
		case State.MissionAchievementMessage:
			// The message is parented to the content at unit scale and origin, and the mask comes
			// up; UpdateState waits for IsEnd.
			GameObject instantiateMessage = UnityEngine.Object.Instantiate(missionAchievementMessage) as GameObject;
			instantiateMessage.transform.parent = content.transform;
			instantiateMessage.transform.localScale = Vector3.one;
			instantiateMessage.transform.localPosition = Vector3.zero;
			missionResultMessage = instantiateMessage.GetComponent<MissionResultContentMessage>();
			
			content.ReqDispMask(true);
			break;
		// This state is entered again after every player level-up; the IsStart check stops the
		// sight bonus animation from restarting each time.
		case State.GetExpAndAddExp:
			
			// SE
			if (restAddExp > 0)
			{
				SoundUtility.PlaySE("MENU_RESULT_RANK");
			}
			// Sightボーナスアニメーション
			if(sightBonusVisible)
			{
				animSightBonus.gameObject.SetActive(true);
				if(!animSightBonus.IsStart)
				{
					animSightBonus.StartAnimation();
					tweenSightBonus.ReqDispIn();
				}
			}
			break;
		case State.LevelUpDialog:
			{
				// The dialog is created and registered with ContentManager; UpdateState waits
				// until IsRunning turns false and then increments currentLevel.
				levelupDialog = LevelupDialogAdditionalContent.Create(gameObject);

				// The current job level is passed along with the player's before and after levels.
				levelupDialog.ReqLevelupDialog(beforeLevel, afterLevel, currentJobLevel);

				// Contentに追加
				ContentManager.AddContent(levelupDialog.gameObject);

				levelupDialog.transform.localPosition	= Vector3.zero;
				levelupDialog.transform.localScale		= Vector3.one;
			}
			break;
		case State.LevelUpTutorial:
			// The tutorial shows a text and a finger on the experience bar and waits in
			// UpdateState; outside the tutorial, control goes back to filling the gauge or on to
			// class points, depending on the experience still left.
			if(content.isTutorial)
			{
				content.StartNaviText("C_TUTORIAL_MISSION_RESULT_RESULT_TEXT_02");

				fingerObjects[0] = MenuUtility.FingerCreate(spriteExpBar.gameObject, -50f, 0f);
			}
			else
			{
				if(restAddExp <= 0)
				{
					SetState(State.GetClassPointAndAddJobExp);
				}
				else
				{
					SetState(State.GetExpAndAddExp);
				}
			}
			break;
		case State.GetClassPointAndAddJobExp:
			// SE
			if (restAddJobExp > 0)
			{
				// No sound plays when there are no class points to add.
				SoundUtility.PlaySE("MENU_RESULT_RANK");
			}
			break;
		case State.JobLevelUpDialog:
			{
				levelupDialog = LevelupDialogAdditionalContent.Create(gameObject);

				// Mirrors the player dialog, but with the job levels, and the current player level
				// passed through.
				levelupDialog.ReqJobLevelupDialog(currentLevel, beforeJobLevel, afterJobLevel);

				// Contentに追加
				ContentManager.AddContent(levelupDialog.gameObject);

				levelupDialog.transform.localPosition	= Vector3.zero;
				levelupDialog.transform.localScale		= Vector3.one;
			}
			break;
		case State.GetGil:
			// Abilityボーナスアニメーション
			if(abilityBonusVisible)
			{
				animAbilityBonus.gameObject.SetActive(true);
				if(!animAbilityBonus.IsStart)
				{
					animAbilityBonus.StartAnimation();
					tweenAbilityBonus.ReqDispIn();
				}
			}
			break;
			
		case State.DispRank:
			// Ranking shows personal ranks first, then team ranks; without ranking only the class
			// point rank is shown.
			if(isEnableRanking)
			{
				SetState(State.DispPersomalOldRank);
			}
			else
			{
				SetState(State.DispClassPointNewRank);
			}
			break;
			
		case State.DispInTeamOldRank:
			// Only the old rank number is drawn in this step.
			spriteNumberInTeamOldRank.Value	= inTeamOldRank;
			animInTeamOldRank.gameObject.SetActive(true);
			if(!animInTeamOldRank.IsStart)
			{
				animInTeamOldRank.StartAnimation();
			}
			break;
		case State.DispInTeamNewRank:
			// SE
			SoundUtility.PlaySE("MENU_RESULT_RANK");

			animInTeamNewRank.gameObject.SetActive(true);
			if(!animInTeamNewRank.IsStart)
			{
				animInTeamNewRank.StartAnimation();
			}
			break;
		case State.DispInTeamRankChange:
			animInTeamRankChange.gameObject.SetActive(true);
			// A new rank number that is equal or smaller counts as a rise; for example 10 to 1
			// shows the up arrow and the up text.
			spriteInTeamRankUpArrow.gameObject.SetActive(inTeamOldRank >= inTeamNewRank);
			spriteInTeamRankDownArrow.gameObject.SetActive(inTeamOldRank < inTeamNewRank);
			spriteInTeamRankUpText.gameObject.SetActive(inTeamOldRank >= inTeamNewRank);
			spriteInTeamRankDownText.gameObject.SetActive(inTeamOldRank < inTeamNewRank);
			if(!animInTeamRankChange.IsStart)
			{
				animInTeamRankChange.StartAnimation();
			}
			break;

		case State.DispPersomalOldRank:
			spriteNumberPersonalOldRank.Value	= personalOldRank;
			animPersopnalOldRank.gameObject.SetActive(true);
			if(!animPersopnalOldRank.IsStart)
			{
				animPersopnalOldRank.StartAnimation();
			}
			break;
		case State.DispPersomalNewRank:
			// SE
			SoundUtility.PlaySE("MENU_RESULT_RANK");

			animPersopnalNewRank.gameObject.SetActive(true);
			if(!animPersopnalNewRank.IsStart)
			{
				animPersopnalNewRank.StartAnimation();
			}
			break;
		case State.DispPersomalRankChange:
			animPersopnalRankChange.gameObject.SetActive(true);
			// Same comparison as the team rank: an equal or smaller new number counts as a rise.
			spritePersonalRankUpArrow.gameObject.SetActive(personalOldRank >= personalNewRank);
			spritePersonalRankDownArrow.gameObject.SetActive(personalOldRank < personalNewRank);
			spritePersonalRankUpText.gameObject.SetActive(personalOldRank >= personalNewRank);
			spritePersonalRankDownText.gameObject.SetActive(personalOldRank < personalNewRank);
			if(!animPersopnalRankChange.IsStart)
			{
				animPersopnalRankChange.StartAnimation();
			}
			break;
		case State.DispClassPointNewRank:

			// SE
			SoundUtility.PlaySE("MENU_RESULT_RANK");
			
			animClassPointNewRank.gameObject.SetActive(true);
			if(!animClassPointNewRank.IsStart)
			{
				animClassPointNewRank.StartAnimation();
			}
			break;

		case State.End:
			// ボタンのタッチをオンにする処理
			if(content.isTutorial && !isDispTutorialNavi)
			{
				naviStep = 3;
				isDispTutorialNavi = true;
			}
			else
			{
				content.SetEnableCommonButton(true);
			}
			break;
		}
	}
	
	//---------------------------------------
	private void UpdateState()
	{
		// Nothing advances until Init has supplied resultInfo.
		if(resultInfo == null)
		{
			return;
		}
		
		// Time accumulates before the switch, so the timed states see this frame's time.
		stateElapsedTime += Time.deltaTime;
		switch(state)
		{
		case State.Start:
			// 問題ないなら、最初から始める
			if(NavigationManager.instance.menuContent == null)
			{
				// Reached in the tutorial once the navigation menu from the Start text is gone.
				SetState(State.AddMissionAchievement);
			}
			break;
		case State.AddMissionAchievement:
			{
				// 任務
				if(!resultInfo.raidMission)
				{
					// The before and after ratios are worked out again from the mission status on
					// every frame of this state.
					MissionData missionData			= Database<MissionDatabase, MissionData>.Get(resultInfo.missionId);
					
					bool blAchievementAddEnd		= false;
					bool blMissionAchievementMsg	= false;
					float achievementRatioNow		= 0.0f;
					
					if(GameManager.MissionStatuses.ListItemCount > 0)
					{
						MissionStatusData missionStatusData = GameManager.MissionStatuses.GetListItemAtType(resultInfo.missionId);
						
						if(missionStatusData != null)
						{
							// A clear_time of 0, or a null status, skips the computation, so
							// achievementRatioNow stays 0 and the gauge ends at 0 once the time
							// runs out.
							if(missionData.clear_time > 0)
							{
								float achievementRatioBefore= (float)(missionStatusData.succeeded_count - 1) / (float)missionData.clear_time;
								achievementRatioBefore		= Mathf.Clamp(achievementRatioBefore, 0.0f, 1.0f);
								achievementRatioNow			= (float)missionStatusData.succeeded_count / (float)missionData.clear_time;
								achievementRatioNow			= Mathf.Clamp(achievementRatioNow, 0.0f, 1.0f);
								
								// The gauge moves linearly from the old ratio to the new one over
								// MissionAchievementAddTime; for example 0.4 to 0.6 reads 0.5 at
								// 0.1 s.
								float ratio = Mathf.Clamp(stateElapsedTime / MissionAchievementAddTime, 0.0f, 1.0f);
								achievementRatio = achievementRatioBefore + ((achievementRatioNow - achievementRatioBefore) * ratio);
								achievementRatio = Mathf.Clamp(achievementRatio, achievementRatioBefore, achievementRatioNow);
								
								// 今回で100%達成した場合はメッセージ表示
								if(achievementRatioBefore < 1.0f && achievementRatioNow >= 1.0f)
								{
									blMissionAchievementMsg = true;
								}
								
								// 今回の任務成功回数で演出終了判定
								if(achievementRatioBefore >= achievementRatioNow)
								{
									blAchievementAddEnd = true;
								}
							}
						}
					}
					else
					{
						// With no statuses listed, the state ends straight away with the ratio at
						// 0.
						blAchievementAddEnd = true;
					}
					
					// 一定時間か成功回数で任務達成率演出終了
					if(stateElapsedTime >= (MissionAchievementAddTime + StateIntervalTime) || blAchievementAddEnd)
					{
						achievementRatio = achievementRatioNow;
						
						if(blMissionAchievementMsg)
						{
							SetState(State.MissionAchievementMessage);
						}
						else
						{
							SetState(State.GetExpAndAddExp);
						}
					}
				}
				else
				{
					SetState(State.GetExpAndAddExp);
				}
			}
			break;
		case State.MissionAchievementMessage:
			if(missionResultMessage != null)
			{
				// The message is destroyed only after it reports IsEnd; the mask is removed at the
				// same moment.
				if(missionResultMessage.IsEnd())
				{
					GameObject.Destroy(missionResultMessage.gameObject);
					missionResultMessage = null;
					
					SetState(State.GetExpAndAddExp);
					content.ReqDispMask(false);
				}
			}
			break;
		case State.GetExpAndOtherPoint:
			// 獲得経験値演出
			{
				float ratio = Mathf.Clamp(stateElapsedTime / ExpGetTime, 0.0f, 1.0f);
				// Each value ramps linearly over ExpGetTime and is then snapped to its exact value
				// after the extra interval.
				getExp	= (int)(resultInfo.getExp * ratio);
				
				ratio = Mathf.Clamp(stateElapsedTime / ExpGetTime, 0.0f, 1.0f);
				getGill	= (int)(resultInfo.getGill * ratio);
				
				// フレンドポイント
				getFriendPoint = (int)(resultInfo.getFriendPoint * ratio);
				
				// ランキングポイント
				getClassPoint = (int)(resultInfo.getClassPoint * ratio);
				
				// SE
				if(resultInfo.getExp > 0 || resultInfo.getGill > 0 || resultInfo.getClassPoint > 0 || resultInfo.getFriendPoint > 0)
				{
					SoundUtility.PlaySE("MENU_NUMBER_APPEAR");
				}
				
				if(stateElapsedTime >= (ExpGetTime + StateIntervalTime))
				{
					getExp	= resultInfo.getExp;
					getGill	= resultInfo.getGill;
					getFriendPoint	= (int)resultInfo.getFriendPoint;
					getClassPoint	= (int)resultInfo.getClassPoint;

					SetState(State.GetExpAndAddExp);
				}
			}
			break;
		case State.GetExpAndAddExp:
			// 経験値演出
			// level upの場合は残りの経験値演出終了で次の演出
			{
				// レベルアップ中
				if(currentLevel < maxLevel)
				{
					// A filled gauge, with rest at 0 or below, triggers a level-up instead of
					// adding more experience.
					long curLvMaxExp = GetLevelExpMax(currentLevel);
					long rest = curLvMaxExp - currentAddExp;
					if(rest <= 0)
					{
						// Before and after levels for the dialog; the gauge is clamped to full
						// while the dialog is shown.
						beforeLevel 			= currentLevel;
						afterLevel				= currentLevel + 1;
						
						currentAddExp	= curLvMaxExp;
						SetState(State.LevelUpDialog);
					}
					else
					{
						// The step per frame is the level's full requirement times deltaTime, so a
						// level fills in about a second whatever its size; for example 1200 at
						// 1/60 s adds 20 per frame, at least 1, and never more than the room left
						// in the level or the experience left to add.
						long addValue = (long)(curLvMaxExp * Time.deltaTime);
						if(addValue < 1)
						{
							addValue = 1L;
						}
						if(addValue > rest)
						{
							addValue = rest;
						}
						if(addValue > restAddExp)
						{
							addValue = restAddExp;
						}
	
						currentAddExp			+= addValue;
						// The experience number counts up together with the gauge.
						getExp			+= addValue;
						restAddExp		-= addValue;
	
						// SE
						if(resultInfo.getExp > 0)
						{
							SoundUtility.PlaySE("MENU_NUMBER_APPEAR");
						}
	
						// 計算後
						rest = curLvMaxExp - currentAddExp;
						// The state moves on only when experience runs out before the level is
						// full; if the last step filled the level exactly, the next frame takes
						// the level-up branch instead.
						if(rest > 0 && restAddExp <= 0)
						{
							SetState(State.GetClassPointAndAddJobExp);
						}
					}
				}
				// レベルアップした後のリミットオーバー分
				else
				{
					// At the cap, GetLevelExpMax(maxLevel) returns 0, so the requirement of the
					// last real level sets the speed, and everything left goes to limit-over.
					long curLvMaxExp = GetLevelExpMax(maxLevel - 1);
					long addValue = (long)(curLvMaxExp * Time.deltaTime);
					if(addValue < 1)
					{
						addValue = 1L;
					}
					if(addValue > restAddExp)
					{
						addValue = restAddExp;
					}
					
					currentAddExp			+= addValue;
					currentLimitOverExp		+= addValue;
					getExp			+= addValue;
					restAddExp		-= addValue;
					
					// SE
					if(resultInfo.getExp > 0)
					{
						SoundUtility.PlaySE("MENU_NUMBER_APPEAR");
					}
					
					if(restAddExp <= 0)
					{
						SetState(State.GetClassPointAndAddJobExp);
					}
				}

			}
			break;
		case State.LevelUpDialog:
			if(levelupDialog != null)
			{
				if(!levelupDialog.IsRunning())
				{
					// The next level starts from an empty gauge; for example 80 of 100 plus a gain
					// of 50 fills 20, shows the dialog, and leaves 30 for the new level.
					currentLevel++;
					currentAddExp = 0;
					SetState(State.LevelUpTutorial);

					// The state is changed before the dialog is removed, so a non-tutorial
					// LevelUpTutorial has already chained on by this point.
					ContentManager.RemoveContent(levelupDialog.gameObject);
					GameObject.Destroy(levelupDialog.gameObject);
					levelupDialog = null;
				}
			}
			break;

		// Waits for the tutorial navigation to close, then removes the finger and resumes in the
		// same way as SetState does outside the tutorial.
		case State.LevelUpTutorial:
			if(NavigationManager.instance.menuContent == null)
			{
				if(fingerObjects[0] != null)
				{
					GameObject.Destroy(fingerObjects[0]);
				}

				if(restAddExp <= 0)
				{
					SetState(State.GetClassPointAndAddJobExp);
				}
				else
				{
					SetState(State.GetExpAndAddExp);
				}
			}
			break;

		case State.GetClassPointAndAddJobExp:
			// 戦技経験値演出
			// level upの場合は残りの経験値演出終了で次の演出
			{
				// レベルアップ中
				if(currentJobLevel < maxJobLevel)
				{
					// Same filling logic as for player experience, applied to class points and job
					// levels.
					long curJobLvMaxExp = GetJobLevelExpMax(currentJobLevel);
					long rest = curJobLvMaxExp - currentAddJobExp;
					if(rest <= 0)
					{
						beforeJobLevel 			= currentJobLevel;
						afterJobLevel				= currentJobLevel + 1;
						
						currentAddJobExp	= curJobLvMaxExp;
						SetState(State.JobLevelUpDialog);
					}
					else
					{
						long addValue = (long)(curJobLvMaxExp * Time.deltaTime);
						if(addValue < 1)
						{
							addValue = 1L;
						}
						if(addValue > rest)
						{
							addValue = rest;
						}
						if(addValue > restAddJobExp)
						{
							addValue = restAddJobExp;
						}
	
						currentAddJobExp		+= addValue;
						// The class point number counts up with the job gauge.
						getClassPoint			+= (int)addValue;
						restAddJobExp			-= addValue;
	
						// SE
						if(resultInfo.getClassPoint > 0)
						{
							SoundUtility.PlaySE("MENU_NUMBER_APPEAR");
						}
	
						// 計算後
						rest = curJobLvMaxExp - currentAddJobExp;
						if(rest > 0 && restAddJobExp <= 0)
						{
							SetState(State.GetFriendPoint);
						}
					}
				}
				// レベルアップした後のリミットオーバー分
				else
				{
					// At the job cap, the last real level's requirement sets the speed, and the
					// rest goes to limit-over.
					long curJobLvMaxExp = GetJobLevelExpMax(maxJobLevel - 1);
					long addValue = (long)(curJobLvMaxExp * Time.deltaTime);
					if(addValue < 1)
					{
						addValue = 1L;
					}
					if(addValue > restAddJobExp)
					{
						addValue = restAddJobExp;
					}
					
					currentAddJobExp		+= addValue;
					currentLimitOverJobExp	+= addValue;
					getClassPoint			+= (int)addValue;
					restAddJobExp			-= addValue;
					
					// SE
					if(resultInfo.getClassPoint > 0)
					{
						SoundUtility.PlaySE("MENU_NUMBER_APPEAR");
					}
					
					if(restAddJobExp <= 0)
					{
						SetState(State.GetFriendPoint);
					}
				}
			}
			break;
		case State.JobLevelUpDialog:
			if(levelupDialog != null)
			{
				if(!levelupDialog.IsRunning())
				{
					currentJobLevel++;
					currentAddJobExp = 0;
					// Leftover class points go back to filling the gauge; otherwise control moves
					// on to friend points.
					if(restAddJobExp <= 0)
					{
						SetState(State.GetFriendPoint);
					}
					else
					{
						SetState(State.GetClassPointAndAddJobExp);
					}

					ContentManager.RemoveContent(levelupDialog.gameObject);
					GameObject.Destroy(levelupDialog.gameObject);
					levelupDialog = null;
				}
			}
			break;

		case State.GetFriendPoint:
			// フレンドポイント演出
			{
				float ratio = Mathf.Clamp(stateElapsedTime / ExpGetTime, 0.0f, 1.0f);
				// Counts up linearly over ExpGetTime, then snaps to the exact total after the
				// extra interval.
				getFriendPoint = (int)(resultInfo.getFriendPoint * ratio);

				// SE
				if(resultInfo.getFriendPoint > 0)
				{
					SoundUtility.PlaySE("MENU_NUMBER_APPEAR");
				}

				if(stateElapsedTime >= (ExpGetTime + StateIntervalTime))
				{
					getFriendPoint = (int)resultInfo.getFriendPoint;
					SetState(State.GetGil);
				}
			}
			break;
		case State.GetGil:
			// 獲得ギル演出
			{
				float ratio = Mathf.Clamp(stateElapsedTime / ExpGetTime, 0.0f, 1.0f);
				// Same ramp as for friend points; when it ends, control moves to the ranking step.
				getGill = (int)(resultInfo.getGill * ratio);

				// SE
				if(resultInfo.getGill > 0)
				{
					SoundUtility.PlaySE("MENU_NUMBER_APPEAR");
				}
				
				if(stateElapsedTime >= (ExpGetTime + StateIntervalTime))
				{
					getGill	= resultInfo.getGill;
					SetState(State.DispRank);
				}
			}
			break;
		case State.DispInTeamOldRank:
			// OnClickMask sets isSkipFlag, after which each ranking state advances on the next
			// frame without waiting for its animation.
			if(animInTeamOldRank.IsEndAnimation || isSkipFlag)
			{
				SetState(State.DispInTeamNewRank);
			}
			break;
		case State.DispInTeamNewRank:
			if(animInTeamNewRank.IsEndAnimation || isSkipFlag)
			{
				SetState(State.DispInTeamRankChange);
			}
			break;
		case State.DispInTeamRankChange:
			if(animInTeamRankChange.IsEndAnimation || isSkipFlag)
			{
				SetState(State.End);
			}
			break;
			
		case State.DispPersomalOldRank:
			if(animPersopnalOldRank.IsEndAnimation || isSkipFlag)
			{
				SetState(State.DispPersomalNewRank);
			}
			break;
		case State.DispPersomalNewRank:
			if(animPersopnalNewRank.IsEndAnimation || isSkipFlag)
			{
				SetState(State.DispPersomalRankChange);
			}
			break;
		case State.DispPersomalRankChange:
			if(animPersopnalRankChange.IsEndAnimation || isSkipFlag)
			{
				// Personal ranks come before team ranks; the team rank-change state then ends the
				// sequence.
				SetState(State.DispInTeamOldRank);
			}
			break;
		case State.DispClassPointNewRank:
			if(animClassPointNewRank.IsEndAnimation || isSkipFlag)
			{
				SetState(State.End);
			}
			break;
		}

		// The tutorial chain begins when End sets naviStep to 3; each time the navigation closes,
		// the fingers are cleared and the text key for the current step is built.
		if(naviStep >= 3 && NavigationManager.instance.menuContent == null)
		{
			foreach(GameObject obj in fingerObjects)
			{
				if(obj != null){
					GameObject.Destroy(obj);
				}
			}

			// The step is padded to two digits, so step 3 reads 03.
			string text = "C_TUTORIAL_MISSION_RESULT_RESULT_TEXT_" + naviStep.ToString("D2");
			if(Database<TextDatabase, TextData>.ContainsId(text))
			{
				content.StartNaviText(text);
				
				// Steps 4 to 6 also place pointing fingers; the other steps show text only.
				if(naviStep == 4)
				{
					fingerObjects[0] = MenuUtility.FingerCreate(spriteJobExpBar.gameObject, -50f, 0f);
					fingerObjects[1] = MenuUtility.FingerCreate(groupInTermRankingTitle.gameObject, -230f, -15f);
				}
				else if(naviStep == 5)
				{
					fingerObjects[0] = MenuUtility.FingerCreate(spriteNumberGetFriendPoint.gameObject, -250f, -15f);
				}
				else if(naviStep == 6)
				{
					fingerObjects[0] = MenuUtility.FingerCreate(spriteNumberGetGill.gameObject, -250f, 0f);
				}

				naviStep++;
			}
			else
			{
				// When no text exists for the step, the chain stops and the common button is
				// enabled for tapping.
				naviStep = 0;

				content.StartTapCommonButton();
				content.SetEnableCommonButton(true);
			}
		}
	}
	
	internal void RenewActive()
	{
		groupInTermRankingTitle.SetActive(isEnableRanking);
		groupInTermRankingWindow.SetActive(isEnableRanking);
		groupOutTermRankingTitle.SetActive(!isEnableRanking);
		groupOutTermRankingWindow.SetActive(!isEnableRanking);
		
		// Runs on every frame through both gauge refreshes. It hides the arrow and text that do
		// not match the direction, and hides all four when the ranks are equal, which overrides
		// anything switched on earlier.
		if(inTeamOldRank > inTeamNewRank)
		{
			spriteInTeamRankDownArrow.gameObject.SetActive(false);
			spriteInTeamRankDownText.gameObject.SetActive(false);
		}
		else if(inTeamOldRank < inTeamNewRank)
		{
			spriteInTeamRankUpArrow.gameObject.SetActive(false);
			spriteInTeamRankUpText.gameObject.SetActive(false);
		}
		else
		{
			spriteInTeamRankUpArrow.gameObject.SetActive(false);
			spriteInTeamRankDownArrow.gameObject.SetActive(false);
			spriteInTeamRankUpText.gameObject.SetActive(false);
			spriteInTeamRankDownText.gameObject.SetActive(false);
		}
		
		if(personalOldRank > personalNewRank)
		{
			spritePersonalRankDownArrow.gameObject.SetActive(false);
			spritePersonalRankDownText.gameObject.SetActive(false);
		}
		else if(personalOldRank < personalNewRank)
		{
			spritePersonalRankUpArrow.gameObject.SetActive(false);
			spritePersonalRankUpText.gameObject.SetActive(false);
		}
		else
		{
			spritePersonalRankUpArrow.gameObject.SetActive(false);
			spritePersonalRankDownArrow.gameObject.SetActive(false);
			spritePersonalRankUpText.gameObject.SetActive(false);
			spritePersonalRankDownText.gameObject.SetActive(false);
		}
		
		// プレイヤーレベル
		{
			// Below the cap, the next-level group is shown; at or above it, the limit-over group
			// is shown.
			bool nextLevel		= (currentLevel < maxLevel);
			
			groupLevelNextLevel.gameObject.SetActive(nextLevel);
			groupLevelLimitOver.gameObject.SetActive(!nextLevel);
		}
		
		// 戦技
		{
			bool nextLevel		= (currentJobLevel < maxJobLevel);
			
			groupJobLevelNextLevel.gameObject.SetActive(nextLevel);
			groupJobLevelLimitOver.gameObject.SetActive(!nextLevel);
		}
	}

	private void RenewLevelExpGauge()
	{
		// Returns 0 when currentLevel is outside the range from minLevel to below maxLevel.
		long maxExpValue					= GetLevelExpMax(currentLevel);
		
		// 表示設定
		if(currentLevel < maxLevel)
		{
			spriteNumberLevelNeedExpPoint.Value 		= (int)(maxExpValue - currentAddExp);
			spriteNumberLimitOverExpPoint.Value		= 0;
			// The fill is progress divided by the requirement; for example 30 of 120 fills 0.25.
			spriteExpBar.fillAmount = (float)currentAddExp / (float)maxExpValue;
		}
		else
		{
			spriteNumberLevelNeedExpPoint.Value 		= 0;
			spriteNumberLimitOverExpPoint.Value		= (int)currentLimitOverExp;
			// At the cap the bar stays full, and only the limit-over number changes.
			spriteExpBar.fillAmount = 1f;
		}
		
		// Visibility follows currentLevel, which changes after each level-up dialog.
		RenewActive();
	}
	
	private void RenewJobLevelExpGauge()
	{
		long maxExpValue					= GetJobLevelExpMax(currentJobLevel);
		
		// 表示設定
		if(currentJobLevel < maxJobLevel)
		{
			spriteNumberJobLevelNeedExpPoint.Value 	= (int)(maxExpValue - currentAddJobExp);
			spriteNumberLimitOverJobExpPoint.Value		= 0;
			// The job gauge fills in the same way as the player gauge.
			spriteJobExpBar.fillAmount = (float)currentAddJobExp / (float)maxExpValue;
		}
		else
		{
			spriteNumberJobLevelNeedExpPoint.Value 	= 0;
			spriteNumberLimitOverJobExpPoint.Value		= (int)currentLimitOverJobExp;
			spriteJobExpBar.fillAmount = 1f;
		}
		
		RenewActive();
	}
	
	/// <summary>
	/// sprites[0] holds the ones digit and each higher index the next power of ten; the sprites
	/// above the highest non-zero digit are hidden. For example 305 with maxDigit 5 shows 5, 0 and
	/// 3 and hides the other two, and 0 shows a single 0.
	/// </summary>
	private void SetFigureSpriteRight(int figure, int maxDigit, UISprite[] sprites)
	{
		int digit				= maxDigit;
		int spritesLen			= sprites.Length;

		// spriteの数量以上の桁をカット
		if(figure > Mathf.Pow(10,maxDigit)-1)
		{
			figure = (int)(figure % Mathf.Pow(10,maxDigit));
		}

		// Finds the digit count by scanning from the top place down to the first non-zero digit; a
		// value of 0 counts as one digit.
		for(int i = maxDigit-1; i >= 0; i--)
		{
			if(i == 0)
			{
				digit = 1;
				break;
			}

			int value = (int)(figure / Mathf.Pow(10,i));
			if(value > 0)
			{
				digit = i + 1;
				break;
			}
		}
		
		for(int i = 0; i < maxDigit; i++)
		{
			// sprites分の桁以上は終了
			if(spritesLen <= i)
			{
				break;
			}

			UISprite sprite = sprites[i];
			sprite.gameObject.SetActive(true);

			if((digit - 1) < i)
			{
				sprite.gameObject.SetActive(false);
				continue;
			}

			// The digit in place i is figure mod 10 to the power i+1, divided by 10 to the power
			// i.
			float temp = figure % Mathf.Pow(10,(i+1));

			int number = 0;
			if(temp != 0)
			{
				number = (int)(temp / Mathf.Pow(10,i));
			}

			sprite.spriteName = "MissionResult" + number;
		}
	}
	
	/// <summary>
	/// Same as the right-aligned version, except that sprites[0] holds the most significant digit;
	/// for 305 the digits go 3, 0, 5 from index 0.
	/// </summary>
	private void SetFigureSpriteLeft(int figure, int maxDigit, UISprite[] sprites)
	{
		int digit				= maxDigit;
		int spritesLen			= sprites.Length;
		
		// spriteの数量以上の桁をカット
		if(figure > Mathf.Pow(10,maxDigit)-1)
		{
			figure = (int)(figure % Mathf.Pow(10,maxDigit));
		}
		
		for(int i = maxDigit-1; i >= 0; i--)
		{
			if(i == 0)
			{
				digit = 1;
				break;
			}
			
			int value = (int)(figure / Mathf.Pow(10,i));
			if(value > 0)
			{
				digit = i + 1;
				break;
			}
		}
		
		for(int i = 0; i < maxDigit; i++)
		{
			// sprites分の桁以上は終了
			if(spritesLen <= i)
			{
				break;
			}
			
			UISprite sprite = sprites[i];
			sprite.gameObject.SetActive(true);
			
			if((digit - 1) < i)
			{
				sprite.gameObject.SetActive(false);
				continue;
			}
			
			// Takes the remainder below place digit-i and divides by that place's power; for 305
			// at index 1 this gives 5, divided by 10 and truncated to 0.
			float temp = figure % Mathf.Pow(10,(digit-i));
			
			int number = 0;
			if(temp != 0)
			{
				number = (int)(temp / Mathf.Pow(10,(digit-i-1)));
			}
			
			sprite.spriteName = "MissionResult" + number;
		}
	}

	/// <summary>
	/// Builds one left-pivoted sprite per digit plus a Rank suffix as children of rootObject,
	/// placed side by side using the widths of the atlas sprites. The base name switches between
	/// the up and down sprite sets.
	/// </summary>
	private void SetNewRankFigureSprite(int figure, int maxDigit, GameObject rootObject, bool isDown)
	{
		int digit				= maxDigit;
		string baseSpriteName	= "RankUp";
		if(isDown)
		{
			baseSpriteName		= "RankDown";
		}

		// spriteを桁数分以上は含ませない
		if(figure > Mathf.Pow(10,maxDigit)-1)
		{
			figure = (int)(figure % Mathf.Pow(10,maxDigit));
		}

		for(int i = maxDigit-1; i >= 0; i--)
		{
			if(i == 0)
			{
				digit = 1;
				break;
			}

			int value = (int)(figure / Mathf.Pow(10,i));
			if(value > 0)
			{
				digit = i + 1;
				break;
			}
		}

		float posX = 0.0f;
		for(int i = 0; i < digit; i++)
		{
			GameObject digitObject		= new GameObject();
			UISprite digitSprite		= digitObject.AddComponent<UISprite>();

			UIAtlas atlas				= content.atlas;
			float temp = figure % Mathf.Pow(10,(digit-i));
			
			int number = 0;
			if(temp != 0)
			{
				number = (int)(temp / Mathf.Pow(10, (digit - i - 1)));
			}

			digitSprite.atlas			= atlas;
			digitSprite.spriteName		= baseSpriteName+number;
			digitSprite.pivot			= UIWidget.Pivot.Left;
			digitSprite.depth			= 4;
			digitSprite.MakePixelPerfect();

			// 第1,2桁が0の場合表示にはしない
			if(number <= 0 && i < digit - 1 && figure < Mathf.Pow(10, (digit - i - 1)))
			{
				digitSprite.gameObject.SetActive(false);
			}

			Utility.SetParent(rootObject, digitObject);
			digitObject.transform.localPosition	= new Vector3(posX, 0, 0);
			// Each sprite advances by the width of its atlas sprite.
			posX += atlas.GetSprite(baseSpriteName+number).width;
		}

		GameObject rankObject		= new GameObject();
		UISprite rankSprite			= rankObject.AddComponent<UISprite>();

		UIAtlas rankAtlas			= content.atlas;
		rankSprite.atlas			= rankAtlas;
		rankSprite.spriteName		= baseSpriteName + "Rank";
		rankSprite.pivot			= UIWidget.Pivot.Left;
		rankSprite.depth			= 4;
		rankSprite.MakePixelPerfect();

		Utility.SetParent(rootObject, rankObject);
		rankObject.transform.localPosition	= new Vector3(posX, 0, 0);

		posX += rankAtlas.GetSprite(baseSpriteName + "Rank").width;
		// Centres the row on its parent; for example a total width of 120 puts the root at -60.
		rootObject.transform.localPosition = new Vector3(-posX / 2, 0, 0);
	}

	private void SetInTeamRanking()
	{
		// Only a larger new number counts as a fall; equal ranks use the up styling here.
		bool isDown = inTeamOldRank < inTeamNewRank;
		SetNewRankFigureSprite(inTeamNewRank, RankPointDigit, objectInTeamNewRankRoot, isDown);
		
		if(isDown)
		{
			spriteInTeamNewRankBg.spriteName = "RankingDownBase";
			spriteInTeamRankUpArrow.gameObject.SetActive(false);
			spriteInTeamRankDownArrow.gameObject.SetActive(true);
			spriteInTeamRankUpText.gameObject.SetActive(false);
			spriteInTeamRankDownText.gameObject.SetActive(true);
		}
		else
		{
			spriteInTeamNewRankBg.spriteName = "RankingUpBase";
			spriteInTeamRankUpArrow.gameObject.SetActive(true);
			spriteInTeamRankDownArrow.gameObject.SetActive(false);
			spriteInTeamRankUpText.gameObject.SetActive(true);
			spriteInTeamRankDownText.gameObject.SetActive(false);
		}
	}
	
	private void SetPersonalRanking()
	{
		// Same rule as for the team rank.
		bool isDown		= personalOldRank < personalNewRank;
		SetNewRankFigureSprite(personalNewRank, RankPointDigit, objectPersonalNewRankRoot, isDown);
		
		if(isDown)
		{
			spritePersonalNewRankBg.spriteName = "RankingDownBase";
			spritePersonalRankUpArrow.gameObject.SetActive(false);
			spritePersonalRankDownArrow.gameObject.SetActive(true);
			spritePersonalRankUpText.gameObject.SetActive(false);
			spritePersonalRankDownText.gameObject.SetActive(true);
		}
		else
		{
			spritePersonalNewRankBg.spriteName = "RankingUpBase";
			spritePersonalRankUpArrow.gameObject.SetActive(true);
			spritePersonalRankDownArrow.gameObject.SetActive(false);
			spritePersonalRankUpText.gameObject.SetActive(true);
			spritePersonalRankDownText.gameObject.SetActive(false);
		}
	}
	
	private void SetClassPointRanking()
	{
		// The class point rank is always drawn with the up sprites.
		bool isDown		= false;
		SetNewRankFigureSprite(classPointNewRank, RankPointDigit, objectClassPointNewRankRoot, isDown);
	}
	
	private long GetLevelExpMax(int iLv)
	{
		long iMax = 0;
		// Returns 0 outside the range from minLevel to below maxLevel, so at maxLevel the
		// requirement is 0; that is why the limit-over branch asks for maxLevel - 1.
		if( minLevel <= iLv && iLv < maxLevel )
		{
			iMax = PcLevelExpDatabase.GetNextExp( iLv );
		}
		return iMax;
	}
	
	private long GetJobLevelExpMax(int iLv)
	{
		long iMax = 0;
		// Same range rule, using the per-job level bounds.
		if( (minJobLevel <= iLv) && (iLv < maxJobLevel) )
		{
			iMax = JobLevelDatabase.GetNextClassPoint( jobId, iLv );
		}
		return iMax;
	}
	
	private void OnTweenDispGroupGet(GameObject obj)
	{
		TweenPosSprite tween = obj.GetComponent<TweenPosSprite>();
		
		if(tween != null)
		{
			// Only a finished slide-in starts the sequence and shows the common button; a finished
			// slide-out does nothing here.
			if(tween.dispIn)
			{
				SetState(State.Start);
				content.ReqDispCommonButton(true);
			}
		}
	}

	internal void OnClickMask()
	{
		// Nothing in this class clears the flag again, and only the ranking states read it.
		isSkipFlag = true;
	}
}
