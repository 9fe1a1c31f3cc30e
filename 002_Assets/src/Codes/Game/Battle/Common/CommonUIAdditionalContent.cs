using UnityEngine;
using System.Collections;

/// <summary>
/// 戦闘の共通 UI (カメラ、フェード、ボタン、頭上表示やダメージ数字の元オブジェクト、チュートリアルのマスク).
/// <para>Written from its callers: SampleMissionContent creates it (Create, as MissionUIAdditionalContent is created)
/// and hands it to MissionController.SetupUIAdditionalContent, which takes the camera, the fade, the UI root, the
/// interrupt button and window, and the source objects the battle copies; MissionTutorialManager points at its
/// attack, limit-break and status buttons, and shows its tutorial mask over the tutorial root.</para>
/// </summary>
internal sealed class CommonUIAdditionalContent : AdditionalContentAdapterForNGUI
{
	internal static readonly string PREFAB_PATH = "Mission/AdditionalContent/CommonUIAdditionalContent/CommonUIAdditionalContent";

	internal bool isStart
	{
		get; private set;
	}

	[SerializeField] internal Camera guiCamera;
	[SerializeField] internal ScreenFadeInOut screenFadeInOut;
	[SerializeField] internal Transform addObjectRootTransform;
	[SerializeField] internal GameObject interruptButtonObj;
	[SerializeField] internal BattleInterruptWindow interruptWindow;
	[SerializeField] internal GameObject uiTargetChangeSource;
	[SerializeField] internal GameObject playerInfoOnHeadSource;
	[SerializeField] internal GameObject enemyInfoOnHeadSource;
	[SerializeField] internal GameObject raidBossHpBarSource;
	[SerializeField] internal GameObject raidBossInfoOnHeadSource;
	[SerializeField] internal DialogueInBattle dialogueInBattleSource;
	[SerializeField] internal GameObject damageNumberParentSource;
	[SerializeField] internal GameObject[] damageNumberSource = new GameObject[0];
	[SerializeField] internal GameObject bondsValueUpSource;
	[SerializeField] internal UISprite buffIconSource;
	[SerializeField] internal FloatingText floatingTextSource;
	[SerializeField] internal GameObject dodgeButtonObj;
	[SerializeField] internal GameObject breakingSightSource;

	// チュートリアル
	[SerializeField] internal AttackButtonGroup attackButtonTapObj;
	[SerializeField] internal LimitBreakButton limitBreakButtonTapObj;
	[SerializeField] internal GameObject playerStatusTapObj;
	[SerializeField] internal MissionTutorialMask tutorialMask;
	[SerializeField] private GameObject tutorialRoot;

	/// <summary>
	/// 生成 (できたら callback).
	/// </summary>
	internal static IEnumerator Create(GameObject parent, System.Action<CommonUIAdditionalContent> callback)
	{
		GameObject prefab = Resources.Load(PREFAB_PATH, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("CommonUIAdditionalContent#Create() Failed.");
			yield break;
		}
		CommonUIAdditionalContent additionalContent = NGUITools.AddChild(parent, prefab).GetComponent<CommonUIAdditionalContent>();
		yield return null;
		if (callback != null)
		{
			callback(additionalContent);
		}
	}

	internal override void OnInitialize()
	{
		base.OnInitialize();
		isStart = false;
	}

	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		ShowTutorialMask(false);
		isStart = true;
	}

	/// <summary>チュートリアルの画像などを置く親.</summary>
	internal GameObject GetTutorialRootObject()
	{
		return tutorialRoot;
	}

	/// <summary>チュートリアルのマスクを出す・消す.</summary>
	internal void ShowTutorialMask(bool show)
	{
		if (tutorialMask != null)
		{
			tutorialMask.gameObject.SetActive(show);
		}
	}
}
