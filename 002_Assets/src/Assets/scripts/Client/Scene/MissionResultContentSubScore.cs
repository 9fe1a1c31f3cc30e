/*
 * Runs the score page of a mission result screen. Init loads the targets of the number tweens from
 * a result info and picks the rank sprite. ReqDispIn then starts a state machine that moves
 * through clear time, new record, rank icon, tutorial text, an optional reward dialog and End.
 * Update only polls the Start state. Each later step is entered through SetState, either from a
 * public ...End method or at the end of a coroutine. Init must run before display, because
 * UpdateState does nothing while resultInfo is null and the later steps read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class MissionResultContentSubScore : MonoBehaviour
{
	/// <summary>
	/// OnClickMask compares states with &gt;=, so the order of these members matters.
	/// </summary>
	private enum State
	{
		None,
		Start,
		ShowClearTime,
		NewRecord,
		RankIcon,
		TutorialMessage,
		ShowSRankDialog,
		End
	}

	[SerializeField]
	private MissionResultContent content;

	[SerializeField]
	private ContentAllSetter contentAllSetter;

	[SerializeField]
	private UIPlayTween tweenGroupIn;

	[SerializeField]
	private UIPlayTween tweenGroupNewRecod;

	[SerializeField]
	private TweenColor tweenNewRecord;

	[SerializeField]
	private UIPlayTween tweenGroupRank;

	[SerializeField]
	private UIPlayTween tweenGroupRankN;

	[SerializeField]
	private MenuTween tweenGroupOut;

	[SerializeField]
	private MenuNumberTweenValue menuNumberTweenTime;

	[SerializeField]
	private MenuNumberTweenValue menuNumberTweenTimeScore;

	[SerializeField]
	private MenuNumberTweenValue menuNumberTweenAbilityKill;

	[SerializeField]
	private MenuNumberTweenValue menuNumberTweenAbilityKillScore;

	[SerializeField]
	private UISprite spriteAbilityKill;

	[SerializeField]
	private MenuNumberTweenValue menuNumberTweenTotalScore;

	[SerializeField]
	private MenuNumberSprite menuNumberOldScore;

	[SerializeField]
	private UISprite spriteRankIcon;

	[SerializeField]
	private GameObject[] missionRankScoreMessage;

	[SerializeField]
	private GameObject missionRankEffectPrefab;

	[SerializeField]
	private GameObject missionRankParent;

	/// <summary>
	/// Lets the one-time setup in Start run once, whether Unity or Init reaches it first.
	/// </summary>
	private bool blStart;

	private State state;

	private float stateElapsedTime;

	private MissionResultContent.ResultInfo resultInfo;

	private MissionResultContentMessage missionResultMessage;

	private GameObject missionRankEffect;

	/// <summary>
	/// Number of the next tutorial text key to show. 0 means none is pending, and the Start state
	/// sets it to 2 after showing text 01.
	/// </summary>
	private int naviStep;

	private void Start()
	{
		if (content == null)
		{
			DebugUtility.Assert(false);
		}
		if (blStart)
		{
			return;
		}
		Debug.Log("MissionResultContentSubResult.Start() S");
		tweenGroupIn.tweenTarget.SetActive(false);
		content.ReqDispMask(false);
		blStart = true;
		Debug.Log("MissionResultContentSubResult.Start() E");
	}

	private void Update()
	{
		UpdateState();
	}

	internal void Init(MissionResultContent.ResultInfo resultInfo)
	{
		// Start is called by hand because Init can run before Unity's own Start, and blStart stops
		// it from running twice.
		Start();
		this.resultInfo = resultInfo;
		MissionData missionData = Database<MissionDatabase, MissionData>.Get(resultInfo.missionId);
		// Packs the clear time as minutes*100+seconds. For example, 125.7 s gives 2 and 125%60=5,
		// so the target is 205. Anything past 99 minutes shows as 9959.
		int num = (int)(resultInfo.clearTime / 60f);
		int num2 = (int)resultInfo.clearTime % 60;
		if (num > 99)
		{
			num = 99;
			num2 = 59;
		}
		menuNumberTweenTime.to = num * 100 + num2;
		// The score lookup takes milliseconds, so 125.7 s is passed as 125700.
		menuNumberTweenTimeScore.to = missionData.GetClearTimeScore((int)(resultInfo.clearTime * 1000f));
		menuNumberTweenAbilityKill.to = resultInfo.abilityKillCount;
		menuNumberTweenAbilityKillScore.to = missionData.GetAbilityKillScore(resultInfo.abilityKillCount);
		menuNumberTweenTotalScore.to = resultInfo.battleScore;
		// Each counter whose target is 0 is removed from tweenGroupIn on its own, independent of
		// the others.
		if (menuNumberTweenTime.to == 0)
		{
			MenuUtility.EraseTween(tweenGroupIn, menuNumberTweenTime);
		}
		if (menuNumberTweenTimeScore.to == 0)
		{
			MenuUtility.EraseTween(tweenGroupIn, menuNumberTweenTimeScore);
		}
		if (menuNumberTweenAbilityKill.to == 0)
		{
			MenuUtility.EraseTween(tweenGroupIn, menuNumberTweenAbilityKill);
		}
		if (menuNumberTweenAbilityKillScore.to == 0)
		{
			MenuUtility.EraseTween(tweenGroupIn, menuNumberTweenAbilityKillScore);
		}
		if (menuNumberTweenTotalScore.to == 0)
		{
			MenuUtility.EraseTween(tweenGroupIn, menuNumberTweenTotalScore);
		}
		// A count above 1 picks the sprite name with an "s" suffix, and a count of 0 or 1 keeps
		// the bare name.
		MenuUtility.ChangeSpriteTexture(spriteAbilityKill, "EvaluationItemKill" + ((resultInfo.abilityKillCount > 1) ? "s" : string.Empty));
		menuNumberOldScore.Value = resultInfo.oldBattleScore;
		// A rank outside these four cases leaves the sprite as it was.
		switch (missionData.GetRank(resultInfo.battleScore))
		{
		case MissionData.Rank.RankC:
			spriteRankIcon.spriteName = "EvaluationRankC";
			break;
		case MissionData.Rank.RankA:
			spriteRankIcon.spriteName = "EvaluationRankA";
			break;
		case MissionData.Rank.RankB:
			spriteRankIcon.spriteName = "EvaluationRankB";
			break;
		case MissionData.Rank.RankS:
			spriteRankIcon.spriteName = "EvaluationRankS";
			break;
		}
		// Hidden again so the page stays invisible until ReqDispIn.
		tweenGroupIn.tweenTarget.SetActive(false);
		content.ReqDispMask(false);
		contentAllSetter.Setup(false);
	}

	internal void End()
	{
	}

	public void OnDestroy()
	{
	}

	internal void ReqDispIn()
	{
		ReqDisp(true);
	}

	internal void ReqDispOut()
	{
		// Entering End enables the common button, and in a tutorial it also starts the tap prompt,
		// before the page tweens out.
		SetState(State.End);
		content.ReqDispMask(false);
		ReqDisp(false);
	}

	internal void ReqDisp(bool blIn)
	{
		Debug.Log("MissionResultContentSubResult.ReqDisp() S");
		tweenGroupOut.ReqDisp(blIn);
		if (blIn)
		{
			// Showing resets all four tween groups to their start position, and the Start state
			// waits for the navigation menu to close before the clear time plays.
			tweenGroupIn.tweenTarget.SetActive(true);
			SetState(State.Start);
			MenuUtility.InitTweenPosSprite(tweenGroupIn, 0f);
			MenuUtility.InitTweenPosSprite(tweenGroupNewRecod, 0f);
			MenuUtility.InitTweenPosSprite(tweenGroupRank, 0f);
			MenuUtility.InitTweenPosSprite(tweenGroupRankN, 0f);
			content.ReqDispCommonButton(true);
		}
		RenewActive();
		Debug.Log("MissionResultContentSubResult.ReqDisp() E");
	}

	private IEnumerator ReqDispRankIcon()
	{
		MissionData missionData = Database<MissionDatabase, MissionData>.Get(resultInfo.missionId);
		// A score at or above rank_b_score gets the spawned effect, the delayed S sound and
		// tweenGroupRank. Lower scores get the C sound and tweenGroupRankN. The coroutine ends in
		// its first frame.
		if (resultInfo.battleScore >= missionData.rank_b_score)
		{
			missionRankEffect = Utility.Instantiate(missionRankParent, missionRankEffectPrefab);
			StartCoroutine(PlaySRankSE());
			tweenGroupRank.Play(true);
		}
		else
		{
			SoundUtility.PlaySE("MENU_RESULT_RANKICON_C");
			tweenGroupRankN.Play(true);
		}
		yield break;
	}

	private IEnumerator PlaySRankSE()
	{
		// The S sound plays 0.5 s after the effect is spawned.
		yield return new WaitForSeconds(0.5f);
		SoundUtility.PlaySE("MENU_RESULT_RANKICON_S");
	}

	public void TweenGroupRankEnd()
	{
		SetState(State.TutorialMessage);
	}

	public void TweenGroupInEnd()
	{
		// Only a strictly higher score goes through NewRecord, and an equal score goes straight to
		// the rank icon.
		if (resultInfo.battleScore > resultInfo.oldBattleScore)
		{
			SetState(State.NewRecord);
		}
		else
		{
			SetState(State.RankIcon);
		}
	}

	public void TweenGroupNewRecordEnd()
	{
		SetState(State.RankIcon);
	}

	public void TweenNewRecordInEnd()
	{
		tweenNewRecord.Play(true);
	}

	private IEnumerator ReqDispNewRankMessage()
	{
		MissionData missionData = Database<MissionDatabase, MissionData>.Get(resultInfo.missionId);
		// The rank's enum value minus 1 indexes the message prefabs. Out-of-range values are
		// clamped with a warning, so a value of 0 gives -1 and uses entry 0.
		int rankIndex = (int)(missionData.GetRank(resultInfo.battleScore) - 1);
		if (rankIndex >= missionRankScoreMessage.Length)
		{
			Debug.LogWarning("unknown Battle Score Rank:" + rankIndex);
			rankIndex = missionRankScoreMessage.Length - 1;
		}
		else if (rankIndex < 0)
		{
			Debug.LogWarning("unknown Battle Score Rank:" + rankIndex);
			rankIndex = 0;
		}
		GameObject messageSource = missionRankScoreMessage[rankIndex];
		GameObject messageObject = UnityEngine.Object.Instantiate(messageSource) as GameObject;
		// The message is parented under content at its local origin with unit scale, and the mask
		// stays on through the message and the reward dialog.
		messageObject.transform.parent = content.transform;
		messageObject.transform.localScale = Vector3.one;
		messageObject.transform.localPosition = Vector3.zero;
		missionResultMessage = messageObject.GetComponent<MissionResultContentMessage>();
		content.ReqDispMask(true);
		// Polls once per frame until the message component exists and reports IsEnd.
		while (missionResultMessage == null || !missionResultMessage.IsEnd())
		{
			yield return 0;
		}
		if (missionResultMessage != null)
		{
			UnityEngine.Object.Destroy(missionResultMessage.gameObject);
			missionResultMessage = null;
		}
		QuestAlertDialog dialog = null;
		// The dialog is built on QuestManager's coroutine runner, and the callback hands it back
		// through the captured local.
		yield return QuestManager.Instance.StartCoroutine(QuestAlertDialog.Create(QuestManager.Instance, delegate(QuestAlertDialog createdDialog)
		{
			dialog = createdDialog;
		}));
		dialog.SetupItemGet(null, null, resultInfo.battleScoreItems, QuestAlertDialog.Type.ItemGet_NoTitle);
		yield return StartCoroutine(dialog.Show());
		content.ReqDispMask(false);
		SetState(State.End);
	}

	private IEnumerator ReqDispTutorialMessage()
	{
		// Each frame with no navigation menu open shows the next key, so step 2 gives "..._02".
		// The first missing key sets naviStep to 0 and ends the loop. Outside a tutorial naviStep
		// stays 0, so the loop is skipped.
		while (naviStep > 0)
		{
			if (NavigationManager.instance.menuContent == null)
			{
				string key = "C_TUTORIAL_MISSION_RESULT_SCORE_TEXT_" + naviStep.ToString("D2");
				if (Database<TextDatabase, TextData>.ContainsId(key))
				{
					content.StartNaviText(key, NavigationMenu.Voice.None);
					naviStep++;
				}
				else
				{
					naviStep = 0;
				}
			}
			yield return 0;
		}
		// The reward dialog is shown only when there are score items to hand out.
		if (resultInfo.battleScoreItems.Count > 0)
		{
			SetState(State.ShowSRankDialog);
		}
		else
		{
			SetState(State.End);
		}
	}

	private void SetState(State setState)
	{
		// Resets the elapsed time and runs the entry action of the new state. None has no case and
		// does nothing.
		state = setState;
		stateElapsedTime = 0f;
		switch (state)
		{
		case State.Start:
			if (content.isTutorial)
			{
				content.StartNaviText("C_TUTORIAL_MISSION_RESULT_SCORE_TEXT_01", NavigationMenu.Voice.None);
				naviStep = 2;
			}
			break;
		case State.ShowClearTime:
			tweenGroupIn.Play(true);
			break;
		case State.NewRecord:
			SoundUtility.PlaySE("MENU_RESULT_NEW_RECORD");
			tweenGroupNewRecod.Play(true);
			break;
		case State.RankIcon:
			StartCoroutine(ReqDispRankIcon());
			break;
		case State.TutorialMessage:
			StartCoroutine(ReqDispTutorialMessage());
			break;
		case State.ShowSRankDialog:
			StartCoroutine(ReqDispNewRankMessage());
			break;
		case State.End:
			if (content.isTutorial)
			{
				content.StartTapCommonButton();
			}
			content.SetEnableCommonButton(true);
			break;
		}
	}

	private void UpdateState()
	{
		if (resultInfo == null)
		{
			return;
		}
		stateElapsedTime += Time.deltaTime;
		switch (state)
		{
		case State.Start:
			if (NavigationManager.instance.menuContent == null)
			{
				SetState(State.ShowClearTime);
			}
			break;
		}
	}

	internal void RenewActive()
	{
	}

	/// <summary>
	/// Ignored once the reward dialog or End is reached. Otherwise every tween is snapped to its
	/// end, the rank effect is destroyed, and the flow jumps straight to the tutorial step.
	/// </summary>
	internal void OnClickMask()
	{
		if (state >= State.ShowSRankDialog)
		{
			return;
		}
		MenuUtility.InitTweenPosSprite(tweenGroupIn, 1f);
		if (resultInfo.battleScore > resultInfo.oldBattleScore)
		{
			MenuUtility.InitTweenPosSprite(tweenGroupNewRecod, 1f);
			// The colour tween is replayed because snapping the group skips the point where
			// TweenNewRecordInEnd would start it.
			tweenNewRecord.Play(true);
		}
		if (missionRankEffect != null)
		{
			UnityEngine.Object.Destroy(missionRankEffect);
			missionRankEffect = null;
		}
		MissionData missionData = Database<MissionDatabase, MissionData>.Get(resultInfo.missionId);
		if (resultInfo.battleScore >= missionData.rank_b_score)
		{
			MenuUtility.InitTweenPosSprite(tweenGroupRank, 1f);
		}
		else
		{
			MenuUtility.InitTweenPosSprite(tweenGroupRankN, 1f);
		}
		TweenGroupRankEnd();
	}
}
