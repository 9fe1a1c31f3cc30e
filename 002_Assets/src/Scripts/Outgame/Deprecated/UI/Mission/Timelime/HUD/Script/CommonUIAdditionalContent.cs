using UnityEngine;
using System.Collections;


/// <summary>
/// バトルの共通UI（フェード、中断、ダメージ数、頭上情報などの元オブジェクト、チュートリアルのタップ対象）の Content.
/// </summary>
internal sealed class CommonUIAdditionalContent : AdditionalContentAdapterForNGUI
{
	internal static readonly string PREFAB_NAME = "Mission/AdditionalContent/CommonUIAdditionalContent/CommonUIAdditionalContent";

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
	[SerializeField] internal MissionTutorialMask limitBreakButtonTapObj;
	[SerializeField] internal GameObject playerStatusTapObj;
	[SerializeField] internal MissionTutorialMask tutorialMask;
	[SerializeField] internal GameObject tutorialRootObject;


	/// <summary>
	/// 生成.
	/// </summary>
	public static IEnumerator Create(GameObject parent, System.Action<CommonUIAdditionalContent> callback)
	{
		yield return GetStaticMonoBehaviour().StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<GameObject>(PREFAB_NAME, delegate(GameObject _asset)
		{
			if (null == _asset)
			{
				Debug.LogError("CommonUIAdditionalContent#Create() Failed.");
			}
			// 追加
			CommonUIAdditionalContent additionalContent = NGUITools.AddChild(parent, _asset).GetComponent<CommonUIAdditionalContent>();
			if (null != callback)
			{
				callback(additionalContent);
			}
		}, false, true));
	}

	// コルーチンを回す常駐の MonoBehaviour
	private static MonoBehaviour GetStaticMonoBehaviour()
	{
		ResidentRoot rr = SingletonMonoBehaviour<ResidentRoot>.Instance;
		return rr.GetComponent<MonoBehaviour>();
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

	// チュートリアルの表示物を置く所
	internal GameObject GetTutorialRootObject()
	{
		if (tutorialRootObject != null)
		{
			return tutorialRootObject;
		}
		return gameObject;
	}

	// 画面全体を覆うチュートリアル用マスク
	internal void ShowTutorialMask(bool show)
	{
		if (tutorialMask != null)
		{
			tutorialMask.TutorialTapReset();
			tutorialMask.gameObject.SetActive(show);
		}
	}
}
