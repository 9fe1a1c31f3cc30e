/*
 * Loads the mission HUD prefab, attaches it under a given parent and hands its component to the
 * caller. It then keeps the HUD in step with MissionController. Create runs on the ResidentRoot
 * singleton's MonoBehaviour, and LoadAssetStatic waits for the mission UI atlas before it asks
 * ExternalResourceManager for the prefab. Once running, Update polls the controller's drop-item
 * list and turns at most one finished drop per frame into a UI effect. That effect flies to a
 * per-rarity counter created on demand. Update also fades the wave and timer displays in or out
 * when the battle state changes.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// MissionUIのContentをUIオブジェクトに追従させるためのクラス.
/// </summary>
internal sealed class MissionUIAdditionalContent : AdditionalContentAdapterForNGUI
{
	/// <summary>
	/// Reset to false by OnInitialize and set to true only once Start has finished the base Start
	/// and the opening-battle hiding.
	/// </summary>
	internal bool isStart
	{
		get; private set;
	}

	[SerializeField] internal Camera guiCamera;
	[SerializeField] internal GameObject dropItemNumSource;
	[SerializeField] internal GameObject dropItemNumRoot;
	[SerializeField] internal GameObject dropItemObj;
	[SerializeField] internal GameObject dropItemUiEffectSource;
	[SerializeField] internal GameObject dropItemUiEffectRootObj;
	[SerializeField] internal BattleWaveNum battleWaveNum;
	[SerializeField] internal BattleTimerNum battleTimeNum;

	/// <summary>
	/// Indexed by the rarity value minus one, so the five slots hold rarity values 1 to 5, each
	/// filled lazily by CreateDropItemNum.
	/// </summary>
	private DropItemNum[] dropItemNumArray = new DropItemNum[5];
	private readonly float DropItemNumOffsetX = 100.0f;
	/// <summary>
	/// Each new counter is placed at this offset, which then grows by DropItemNumOffsetX. Counters
	/// line up in creation order, not by rarity: the first created sits at x=0, the second at 100,
	/// the third at 200.
	/// </summary>
	private float dropItemNumCurrentOffsetX = 0.0f;
	/// <summary>
	/// Remembers whether wave and timer are shown, so Update fires FadeIn or FadeOut only on a
	/// change of state rather than every frame.
	/// </summary>
	private bool isWaveNumDisp = false;


	/// <summary>
	/// 生成.
	/// </summary>
	/// <param name="parent">The Parent <see cref="GameObject"/>.</param>
	/// <param name="callback">Callback.</param>
	public static IEnumerator Create(GameObject parent, System.Action<MissionUIAdditionalContent> callback)
	{

		// The matching EndTimeWatch runs inside the load callback, so the measured span covers the
		// atlas load, the prefab load and the attach.
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.MissionUI);

		GameObject _obj = null;

		//　生成
		bool isInternal = false;
		// Waits for the whole load coroutine; the delegate runs from inside it once the prefab
		// request completes.
		yield return GetStaticMonoBehaviour().StartCoroutine(LoadAssetStatic<GameObject>("Mission/AdditionalContent/MissionUIAdditionalContent/MissionUIAdditionalContent", isInternal, delegate(GameObject _asset)
		{
			_obj = _asset;
			if (null == _obj)
			{
				Debug.LogError("MissionUIAdditionalContent#Create() Failed.");
			}
			// 追加
			MissionUIAdditionalContent additionalContent = NGUITools.AddChild(parent, _obj).GetComponent<MissionUIAdditionalContent>();
			// The callback is optional; the content is attached to the parent either way.
			if (null != callback)
			{
				callback(additionalContent);
			}
			DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.MissionUI);
		}));
	}

	/// <summary>
	/// ロードする.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="isInternal"><c>true</c> デバッグ時にローカルファイルを読み込む場合、開発者による直接指定なしでリソースを追加する.<c>false</c> デバッグ時に gsdReader.CommonAsset を Resource フォルダにコピーして、開発者による直接指定ありでリソースを追加する.</param>
	/// <param name="callback">Callback.</param>
	static IEnumerator LoadAssetStatic<T>(string name, bool isInternal, System.Action<T> callback) where T : class
	{
		// Waits for the MissionUiAtlas load to finish before the prefab request starts.
		yield return GetStaticMonoBehaviour().StartCoroutine(AtlasManager.Load(AtlasId.MissionUiAtlas, GetStaticMonoBehaviour()));
		
		T _asset = null;
		string path = name;
		string editorPath = path;
		// Rebuilds the path from its directory and file name joined with '/', and this rebuilt
		// path is the one handed to the loader.
		string packPath = System.IO.Path.GetDirectoryName(editorPath);
		string fileName = System.IO.Path.GetFileName(path);
		packPath += "/" + fileName;
		Debug.Log("**[S]editorPath=" + editorPath);
		Debug.Log("**[S]packPath=" + packPath);
		Debug.Log("**[S]fileName=" + fileName);

		yield return GetStaticMonoBehaviour().StartCoroutine( ExternalResourceManager.FunctionalLoadForComponent<T>(packPath, delegate(T _asset_) 
		{
			_asset = _asset_;
			if (null == _asset)
			{
				Debug.LogError("MissionUIAdditionalContent#LoadAssetStatic " + "\u6307\u5b9a\u30d5\u30a1\u30a4\u30eb\u304c\u898b\u3064\u304b\u308a\u307e\u305b\u3093\u3002path=" + editorPath + " type=" + typeof(T) );

			}
			// Invoked whether or not the asset was found, so the callback must handle null.
			callback(_asset);
		}, isInternal, true));
	}

	internal override void OnInitialize()
	{
		base.OnInitialize();
		isStart = false;
	}
	void OnDestroy()
	{
		guiCamera = null;
		dropItemNumSource = null;
		dropItemUiEffectSource = null;
		battleWaveNum = null;
		battleTimeNum = null;

		for (int i = 0; i < dropItemNumArray.Length; i++)
		{
			if (dropItemNumArray != null)
			{
				// Clears each slot after destroying it, so the array holds no references to
				// destroyed counters.
				Destroy(dropItemNumArray[i]);
				dropItemNumArray[i] = null;
			}
		}
	}

	protected override IEnumerator Start()
	{
		// Base setup finishes before the opening-battle check, so isStart turns true only after
		// both.
		yield return StartCoroutine(base.Start());
		var mission = MissionController.Instance;
		// In an opening battle, the drop-item area, wave number and timer are hidden for the whole
		// run of this content.
		if ( mission.openingBattle == true )
		{
			dropItemObj.SetActive(false);
			battleWaveNum.gameObject.SetActive(false);
			battleTimeNum.gameObject.SetActive(false);
		}

		isStart = true;
	}

	void Update()
	{		
		MissionController mission = MissionController.Instance;
		if (mission != null)
		{
			if (mission.dropItemObjectList != null)
			{
				// Only the first drop that has ended and has no effect yet is handled, then the
				// loop breaks. Removing from the list while enumerating it would otherwise break
				// the foreach, so at most one drop is processed per frame.
				foreach (var obj in mission.dropItemObjectList)
				{
					DropItemControl dropItemControl = obj.GetComponent<DropItemControl>();
					if (dropItemControl != null && dropItemControl.IsEnd() && !dropItemControl.IsStartUiEffect)
					{
						StartDropItemEffect(dropItemControl);
						// Flagged before the object is destroyed, so the same control is never
						// given a second effect.
						dropItemControl.IsStartUiEffect = true;

						mission.dropItemObjectList.Remove(obj);
						Destroy(obj);
						break;
					}
				}
			}

			// Wave and timer count as shown both during battle and on a cleared battle. Any other
			// state fades them out.
			if (mission.inBattle || mission.clearBattle)
			{
				if (!isWaveNumDisp)
				{
					// Setup runs only on the transition into a shown state, using the current
					// progress and the number of objectives.
					battleWaveNum.Setup(mission.missionProgress, mission.objectives.Length);
					battleTimeNum.Setup(mission);
					battleWaveNum.FadeIn();
					battleTimeNum.FadeIn();
					isWaveNumDisp = true;
				}
			}
			else
			{
				if (isWaveNumDisp)
				{
					battleWaveNum.FadeOut();
					battleTimeNum.FadeOut();
					isWaveNumDisp = false;
				}
			}
		}
	}


	public override void OnDetach()
	{
		base.OnDetach();
	}


	public override bool LowerControl
	{
		get
		{
			return true;
		}
	}

	private void CreateDropItemNum(RarityCategory rarity)
	{
		// A counter for a rarity is created once and reused by every later drop of that rarity.
		if (dropItemNumArray[(int)rarity - 1] == null)
		{
			GameObject dropItemNum = Utility.Instantiate(dropItemNumRoot, dropItemNumSource);
			MenuUtility.SetLocalScaleXYZ(dropItemNum, 1.0f, 1.0f, 1.0f);
			MenuUtility.SetLocalPositionXYZ(dropItemNum, dropItemNumCurrentOffsetX, 0.0f, 0.0f);
			dropItemNumCurrentOffsetX += DropItemNumOffsetX;
			dropItemNum.SetActive(true);

			DropItemNum dropItemNumControl = dropItemNum.GetComponent<DropItemNum>();
			dropItemNumControl.Setup(rarity);
			dropItemNumArray[(int)rarity - 1] = dropItemNumControl;
		}
	}

	private void StartDropItemEffect(DropItemControl dropItemControl)
	{
		MissionController mission = MissionController.Instance;
		if (mission != null)
		{
			RarityCategory rarity = dropItemControl.GetRarity();
			// Makes sure the counter exists before the effect is handed a reference to it.
			if (dropItemNumArray[(int)rarity - 1] == null)
			{
				CreateDropItemNum(rarity);
			}

			Vector3 position = dropItemControl.GetDropItemEffectObj().transform.position;
			// Maps the drop's world position to GUI space. The main camera gives viewport
			// coordinates from 0 to 1, and the GUI camera turns them back into its own world
			// space. A drop at screen centre gives (0.5, 0.5) and lands at the centre of the GUI
			// view; z is then flattened to the UI plane.
			position = mission.mainCamera.WorldToViewportPoint(position);
			position = mission.guiCamera.ViewportToWorldPoint(position);
			position.z = 0.0f;

			GameObject dropItemUiEffect = Utility.Instantiate(dropItemUiEffectRootObj, dropItemUiEffectSource);
			MenuUtility.SetLocalScaleXYZ(dropItemUiEffect, 1.0f, 1.0f, 1.0f);
			MenuUtility.SetLocalPositionXYZ(dropItemUiEffect, 0.0f, 0.0f, 0.0f);
			dropItemUiEffect.SetActive(true);

			DropItemUiEffect dropItemUiEffectControl = dropItemUiEffect.GetComponent<DropItemUiEffect>();
			// The effect receives the rarity, its start point and the rarity's counter as its
			// target.
			dropItemUiEffectControl.StartDisp(rarity, position, dropItemNumArray[(int)rarity - 1]);
		}
	}

	/// <summary>
	/// Gives static coroutines a host on the resident singleton, so loading can start before any
	/// instance of this class exists.
	/// </summary>
	internal static MonoBehaviour GetStaticMonoBehaviour()
	{
		ResidentRoot rootscript_ = SingletonMonoBehaviour<ResidentRoot>.Instance;
		return rootscript_.GetComponent<MonoBehaviour>();
	}
}
