/*
 * Plays a staged synthesis result demo behind the current menu: it loads a map and particle
 * prefabs, fades the menu background out, runs a camera animation, then timed effects and sound
 * effects, and finally a result message. Create builds the component hidden, and the RunSynthDemo
 * coroutine then drives everything and flips IsRunDemo while it runs. Loaded effects are stored in
 * fields that PlayEffectAll, End and RunDemoForcedEnd share. End stops and destroys every stored
 * effect and the message, so the next run reloads them.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal sealed class MenuBgSynthDemo : MonoBehaviour
{
	[SerializeField]
	private ObjectLayerSetter layerSetter;

	[SerializeField]
	private Camera cameraObj;

	/// <summary>
	/// True from the start of RunSynthDemo until its last step; RunDemoForcedEnd also clears it.
	/// </summary>
	private bool isRunDemo;

	private MissionResultContentMessage largeText;

	private CPGetIcon cpGetIcon;

	/// <summary>
	/// Max is not handled by the result switch, so it shows no message, and it counts as a success.
	/// </summary>
	internal enum DemoType
	{
		GenerateSuccess,
		GenerateFailure,
		ReinforceSuccess1,
		ReinforceSuccess2,
		ReinforceSuccess3,
		ReinforceSuccess4,
		ReinforceFailure,
		Max
	}

	private static readonly string PREFAB_NAME = "Menu/Common/MenuBg/MenuBgSynthDemo";

	internal static readonly string PREFAB_NAME_PARTICLE = "System/Map/sch02_01";

	internal static readonly string FILE_NAME_PARTICLE_SYNTH_START = "_Parts/effect/synthetic_start";

	internal static readonly string FILE_NAME_PARTICLE_MATERIAL_00 = "_Parts/effect/synthetic_material00";

	internal static readonly string FILE_NAME_PARTICLE_MATERIAL_01 = "_Parts/effect/synthetic_material01";

	internal static readonly string FILE_NAME_PARTICLE_MATERIAL_02 = "_Parts/effect/synthetic_material02";

	internal static readonly string FILE_NAME_PARTICLE_MATERIAL_03 = "_Parts/effect/synthetic_material03";

	internal static readonly string FILE_NAME_PARTICLE_MATERIAL_04 = "_Parts/effect/synthetic_material04";

	internal static readonly string FILE_NAME_PARTICLE_MATERIAL_ALL = "_Parts/effect/synthetic_all";

	internal static readonly string FILE_NAME_PARTICLE_SYNTH_ACTION = "_Parts/effect/synthetic_action";

	internal static readonly string FILE_NAME_PARTICLE_SYNTH_SUCCESS_COMMON = "_Parts/effect/synthetic_common_00";

	internal static readonly string FILE_NAME_PARTICLE_SYNTH_SUCCESS_UNCOMMON = "_Parts/effect/synthetic_uncommon_00";

	internal static readonly string FILE_NAME_PARTICLE_SYNTH_SUCCESS_RARE = "_Parts/effect/synthetic_rare_00";

	internal static readonly string FILE_NAME_PARTICLE_SYNTH_SUCCESS_SRARE = "_Parts/effect/synthetic_srare_00";

	internal static readonly string FILE_NAME_PARTICLE_SYNTH_SUCCESS_SSRARE = "_Parts/effect/synthetic_ssrare_00";

	internal static readonly string FILE_NAME_PARTICLE_SYNTH_FAILURE = "_Parts/effect/synthetic_failure_00";

	/// <summary>
	/// Entries 0 to 4 are the individual material effects and entry 5 is the combined one. Since
	/// the played count is clamped to this length, six or more materials also play the combined
	/// effect.
	/// </summary>
	private string[] strPrefabPathMaterial = new string[6]
	{
		FILE_NAME_PARTICLE_MATERIAL_00,
		FILE_NAME_PARTICLE_MATERIAL_01,
		FILE_NAME_PARTICLE_MATERIAL_02,
		FILE_NAME_PARTICLE_MATERIAL_03,
		FILE_NAME_PARTICLE_MATERIAL_04,
		FILE_NAME_PARTICLE_MATERIAL_ALL
	};

	/// <summary>
	/// Indexed by rarityCategory minus one when a success effect is chosen.
	/// </summary>
	private string[] strPrefabPathSuccess = new string[5]
	{
		FILE_NAME_PARTICLE_SYNTH_SUCCESS_COMMON,
		FILE_NAME_PARTICLE_SYNTH_SUCCESS_UNCOMMON,
		FILE_NAME_PARTICLE_SYNTH_SUCCESS_RARE,
		FILE_NAME_PARTICLE_SYNTH_SUCCESS_SRARE,
		FILE_NAME_PARTICLE_SYNTH_SUCCESS_SSRARE
	};

	private ParticleSystem particleSynthStart;

	private ParticleSystem[] particlesMaterial;

	private ParticleSystem particleSynthAction;

	private ParticleSystem[] particlesSuccess;

	private ParticleSystem particleSynthFailure;

	internal static readonly string PREFAB_NAME_GENERATE_SUCCESS = "Menu/Content/ItemSynthContent/_Parts/ItemSynthContentPrefabMessage/ItemSynthContentGenerateSuccess";

	internal static readonly string PREFAB_NAME_GENERATE_FAILURE = "Menu/Content/ItemSynthContent/_Parts/ItemSynthContentPrefabMessage/ItemSynthContentGenerateFailure";

	internal static readonly string PREFAB_NAME_REINFORCE_SUCCESS1 = "Menu/Content/ItemSynthContent/_Parts/ItemSynthContentPrefabMessage/ItemSynthContentReinforceSuccess1";

	internal static readonly string PREFAB_NAME_REINFORCE_SUCCESS2 = "Menu/Content/ItemSynthContent/_Parts/ItemSynthContentPrefabMessage/ItemSynthContentReinforceSuccess2";

	internal static readonly string PREFAB_NAME_REINFORCE_SUCCESS3 = "Menu/Content/ItemSynthContent/_Parts/ItemSynthContentPrefabMessage/ItemSynthContentReinforceSuccess3";

	internal static readonly string PREFAB_NAME_REINFORCE_SUCCESS4 = "Menu/Content/ItemSynthContent/_Parts/ItemSynthContentPrefabMessage/ItemSynthContentReinforceSuccess4";

	internal static readonly string PREFAB_NAME_REINFORCE_FAILURE = "Menu/Content/ItemSynthContent/_Parts/ItemSynthContentPrefabMessage/ItemSynthContentReinforceFailure";

	internal ObjectLayerSetter Layer => layerSetter;

	internal Camera Camera => cameraObj;

	internal bool IsRunDemo => isRunDemo;

	/// <summary>
	/// The demo is created inactive; RunSynthDemo turns it on when a run starts.
	/// </summary>
	internal static MenuBgSynthDemo Create(GameObject parent)
	{
		MenuBgSynthDemo menuBgSynthDemo = MenuUtility.CreateFromPrefab<MenuBgSynthDemo>(parent, PREFAB_NAME, false);
		menuBgSynthDemo.Init();
		menuBgSynthDemo.gameObject.SetActive(value: false);
		return menuBgSynthDemo;
	}

	/// <summary>
	/// Sets this camera's depth one below the current menu background camera, so it renders first
	/// and the menu background draws over it.
	/// </summary>
	internal void Init()
	{
		MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
		float depth = nowMenuContent.menuBg.Camera.depth - 1f;
		cameraObj.depth = depth;
	}

	/// <summary>
	/// Effects are stopped and deactivated before they are destroyed, and every field is nulled, so
	/// the next RunSynthDemo loads fresh instances. Unloading unused assets last lets the released
	/// particle prefabs be freed.
	/// </summary>
	internal void End()
	{
		PlayEffectAll(enable: false);
		DestroyEffectLargeText();
		if (particleSynthStart != null)
		{
			MenuUtility.Destroy(particleSynthStart.gameObject);
			particleSynthStart = null;
		}
		if (particlesMaterial != null)
		{
			for (int i = 0; i < particlesMaterial.Length; i++)
			{
				if (particlesMaterial[i] != null)
				{
					MenuUtility.Destroy(particlesMaterial[i].gameObject);
				}
			}
			particlesMaterial = null;
		}
		if (particleSynthAction != null)
		{
			MenuUtility.Destroy(particleSynthAction.gameObject);
			particleSynthAction = null;
		}
		if (particlesSuccess != null)
		{
			for (int j = 0; j < particlesSuccess.Length; j++)
			{
				if (particlesSuccess[j] != null)
				{
					MenuUtility.Destroy(particlesSuccess[j].gameObject);
				}
			}
			particlesSuccess = null;
		}
		if (particleSynthFailure != null)
		{
			MenuUtility.Destroy(particleSynthFailure.gameObject);
			particleSynthFailure = null;
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Tweens the alpha of every UIPanel under the current menu background over 0.2 seconds, to 1
	/// when blIn is true and to 0 otherwise.
	/// </summary>
	private void ReqFadeMenuBg(bool blIn)
	{
		MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
		UIPanel[] componentsInChildren = nowMenuContent.menuBg.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel uIPanel in componentsInChildren)
		{
			if (blIn)
			{
				TweenAlpha.Begin(uIPanel.gameObject, 0.2f, 1f);
			}
			else
			{
				TweenAlpha.Begin(uIPanel.gameObject, 0.2f, 0f);
			}
		}
	}

	/// <summary>
	/// Null roots are ignored, so effects whose prefab failed to load are skipped silently. Every
	/// particle system, including inactive ones, is rewound and stopped. When enabling, it is also
	/// cleared and replayed, so an effect always restarts from its beginning. Direct children and
	/// the root are then set active or inactive to match.
	/// </summary>
	private void PlayEffect(ParticleSystem particleRoot, bool enable)
	{
		if (particleRoot != null)
		{
			GameObject gameObject = particleRoot.gameObject;
			ParticleSystem[] componentsInChildren = gameObject.GetComponentsInChildren<ParticleSystem>(includeInactive: true);
			if (componentsInChildren != null)
			{
				ParticleSystem[] array = componentsInChildren;
				foreach (ParticleSystem particleSystem in array)
				{
					particleSystem.time = 0f;
					particleSystem.Stop();
					if (enable)
					{
						particleSystem.Clear();
						particleSystem.Play();
					}
				}
			}
			foreach (Transform item in gameObject.transform)
			{
				item.gameObject.SetActive(enable);
			}
			gameObject.SetActive(enable);
		}
	}

	/// <summary>
	/// Applies PlayEffect to every loaded effect. Unlike End, it leaves the objects and fields in
	/// place.
	/// </summary>
	private void PlayEffectAll(bool enable)
	{
		if (particleSynthStart != null)
		{
			PlayEffect(particleSynthStart, enable);
		}
		if (particleSynthAction != null)
		{
			PlayEffect(particleSynthAction, enable);
		}
		if (particleSynthFailure != null)
		{
			PlayEffect(particleSynthFailure, enable);
		}
		if (particlesMaterial != null)
		{
			ParticleSystem[] array = particlesMaterial;
			foreach (ParticleSystem root in array)
			{
				PlayEffect(root, enable);
			}
		}
		if (particlesSuccess != null)
		{
			ParticleSystem[] array2 = particlesSuccess;
			foreach (ParticleSystem root2 in array2)
			{
				PlayEffect(root2, enable);
			}
		}
	}

	/// <summary>
	/// materialNum sets how many material effects play and how many material-in sounds are played.
	/// rarityCategory picks the success effect and sound, and getCP above zero adds a CP icon to
	/// the message. The coroutine ends once the background has been faded back in.
	/// </summary>
	internal IEnumerator RunSynthDemo(DemoType demoType, int materialNum, RarityCategory rarityCategory, int getCP)
	{
		_Log.W("ItemSynthContentSubBase.RunDispSynthDemo() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		isRunDemo = true;
		// Every type except the two failure types counts as a success, including Max.
		bool isSuccess = demoType != DemoType.GenerateFailure && demoType != DemoType.ReinforceFailure;
		base.gameObject.SetActive(value: true);
		bool isMapLoadEnd = false;
		// The map is loaded under the layer object of the current menu content's demo. The
		// callback only sets a flag, which the loop below polls once per frame.
		MapManager.Load("sch02_01", content.menuBgSynthDemo.Layer.gameObject, delegate
		{
			isMapLoadEnd = true;
		});
		while (!isMapLoadEnd)
		{
			yield return 0;
		}
		// Only the start effect is reused if it already exists; the other effects are loaded again
		// on every run.
		if (particleSynthStart == null)
		{
			yield return StartCoroutine(RunLoadParticle(FILE_NAME_PARTICLE_SYNTH_START, delegate(ParticleSystem _particle)
			{
				particleSynthStart = _particle;
			}));
		}
		particlesMaterial = new ParticleSystem[strPrefabPathMaterial.Length];
		// Each load finishes before the loop moves on, so the callback still sees this iteration's
		// index.
		for (int i = 0; i < strPrefabPathMaterial.Length; i++)
		{
			yield return StartCoroutine(RunLoadParticle(strPrefabPathMaterial[i], delegate(ParticleSystem _particle)
			{
				particlesMaterial[i] = _particle;
			}));
		}
		yield return StartCoroutine(RunLoadParticle(FILE_NAME_PARTICLE_SYNTH_ACTION, delegate(ParticleSystem _particle)
		{
			particleSynthAction = _particle;
		}));
		particlesSuccess = new ParticleSystem[strPrefabPathSuccess.Length];
		for (int j = 0; j < strPrefabPathSuccess.Length; j++)
		{
			yield return StartCoroutine(RunLoadParticle(strPrefabPathSuccess[j], delegate(ParticleSystem _particle)
			{
				particlesSuccess[j] = _particle;
			}));
		}
		yield return StartCoroutine(RunLoadParticle(FILE_NAME_PARTICLE_SYNTH_FAILURE, delegate(ParticleSystem _particle)
		{
			particleSynthFailure = _particle;
		}));
		int throwDispInNum = materialNum;
		if (throwDispInNum < 1)
		{
			materialNum = 1;
		}
		// Clamps the number of material effects to the six loaded ones.
		if (throwDispInNum > particlesMaterial.Length)
		{
			throwDispInNum = particlesMaterial.Length;
		}
		ReqFadeMenuBg(blIn: false);
		string animName = "camera_anim00";
		// The camera animation runs only if the clip exists, and the demo waits for it to finish.
		Animation anim = cameraObj.animation;
		if (anim[animName] != null)
		{
			anim.Play(animName);
			while (anim.IsPlaying(animName))
			{
				yield return 0;
			}
		}
		// The start phase lasts 4.5 seconds in total; every wait below is subtracted, and the rest
		// is waited out before the action effect.
		float actionWaitSecond = 4.5f;
		PlayEffect(particleSynthStart, enable: true);
		for (int k = 0; k < throwDispInNum; k++)
		{
			if (k < particlesMaterial.Length)
			{
				PlayEffect(particlesMaterial[k], enable: true);
			}
		}
		yield return new WaitForSeconds(1f);
		actionWaitSecond -= 1f;
		SoundUtility.PlaySE("SYSTEM_SYNTHESIS_START");
		yield return new WaitForSeconds(1f);
		actionWaitSecond -= 1f;
		// Counts above five become ten sound repeats. For example, materialNum 3 gives 3 repeats
		// at 0.2 s, leaving 4.5 - 2 - 0.6 = 1.9 s. materialNum 7 gives 10 repeats, five at 0.2 s
		// and five at 0.1 s, leaving 4.5 - 2 - 1.5 = 1.0 s.
		int seNum = materialNum;
		if (seNum > 5)
		{
			seNum = 10;
		}
		SoundUtility.PlaySE("SYSTEM_SYNTHESIS_MATERIAL_IN");
		for (int l = 0; l < seNum; l++)
		{
			SoundUtility.PlaySE("SYSTEM_SYNTHESIS_MATERIAL_IN");
			if (l < 5)
			{
				yield return new WaitForSeconds(0.2f);
				actionWaitSecond -= 0.2f;
				continue;
			}
			yield return new WaitForSeconds(0.1f);
			actionWaitSecond -= 0.1f;
		}
		// Guards against a negative wait if the sound loop used up the whole budget.
		if (actionWaitSecond > 0f)
		{
			yield return new WaitForSeconds(actionWaitSecond);
		}
		PlayEffect(particleSynthStart, enable: false);
		SoundUtility.PlaySE("SYSTEM_SYNTHESIS");
		PlayEffect(particleSynthAction, enable: true);
		yield return new WaitForSeconds(1.5f);
		if (isSuccess)
		{
			string seKey = "SYSTEM_SYNTHESIS_SUCCESS_COMMON";
			if (rarityCategory == RarityCategory.Uncommon)
			{
				seKey = "SYSTEM_SYNTHESIS_SUCCESS_UNCOMMON";
			}
			else if (rarityCategory == RarityCategory.Rare)
			{
				seKey = "SYSTEM_SYNTHESIS_SUCCESS_RARE";
			}
			else if (rarityCategory == RarityCategory.SuperRare)
			{
				seKey = "SYSTEM_SYNTHESIS_SUCCESS_SRARE";
			}
			else if (rarityCategory == RarityCategory.SuperSuperRare)
			{
				seKey = "SYSTEM_SYNTHESIS_SUCCESS_SRARE";
			}
			SoundUtility.PlaySE(seKey);
			// Rarity is shifted down by one to index the success effect array, so the enum's first
			// success rarity maps to the common effect.
			int idx = (int)(rarityCategory - 1);
			PlayEffect(particlesSuccess[idx], enable: true);
		}
		else
		{
			SoundUtility.PlaySE("SYSTEM_SYNTHESIS_FAILURE");
			PlayEffect(particleSynthFailure, enable: true);
		}
		yield return new WaitForSeconds(2f);
		string prefabPath = null;
		switch (demoType)
		{
		case DemoType.GenerateSuccess:
			prefabPath = PREFAB_NAME_GENERATE_SUCCESS;
			break;
		case DemoType.GenerateFailure:
			prefabPath = PREFAB_NAME_GENERATE_FAILURE;
			break;
		case DemoType.ReinforceSuccess1:
			prefabPath = PREFAB_NAME_REINFORCE_SUCCESS1;
			break;
		case DemoType.ReinforceSuccess2:
			prefabPath = PREFAB_NAME_REINFORCE_SUCCESS2;
			break;
		case DemoType.ReinforceSuccess3:
			prefabPath = PREFAB_NAME_REINFORCE_SUCCESS3;
			break;
		case DemoType.ReinforceSuccess4:
			prefabPath = PREFAB_NAME_REINFORCE_SUCCESS4;
			break;
		case DemoType.ReinforceFailure:
			prefabPath = PREFAB_NAME_REINFORCE_FAILURE;
			break;
		}
		// Success shows the CP icon after 0.5 s and holds the finished message for 1 s; failure
		// uses no delay and 0.5 s.
		if (prefabPath != null)
		{
			float cpDelayTime = 0.5f;
			float waitTime = 1f;
			if (!isSuccess)
			{
				cpDelayTime = 0f;
				waitTime = 0.5f;
			}
			yield return StartCoroutine(RunEffectLargeText(prefabPath, getCP, cpDelayTime, waitTime));
		}
		ReqFadeMenuBg(blIn: true);
		isRunDemo = false;
		_Log.W("ItemSynthContentSubBase.RunDispSynthDemo() E");
	}

	/// <summary>
	/// Loads a prefab under the sch02_01 path and clones it under the layer setter as an inactive
	/// ParticleSystem. If the prefab is missing it logs a warning, and onFinished receives null.
	/// </summary>
	private IEnumerator RunLoadParticle(string filePath, Action<ParticleSystem> onFinished)
	{
		ParticleSystem retParticle = null;
		yield return StartCoroutine(ExternalResourceManager.FunctionalLoad<GameObject>(PREFAB_NAME_PARTICLE + "/" + filePath, PREFAB_NAME_PARTICLE + "/" + filePath + ".prefab", PREFAB_NAME_PARTICLE, filePath, null, delegate(GameObject _prefab)
		{
			if (_prefab == null)
			{
				Debug.LogWarning("MenuBgSynthDemo.Init() File Not Found. Path:" + PREFAB_NAME_PARTICLE + "/" + filePath);
			}
			else
			{
				retParticle = MenuUtility.Clone<ParticleSystem>(layerSetter.gameObject, _prefab, true);
				retParticle.gameObject.SetActive(value: false);
			}
		}, false, true));
		if (onFinished != null)
		{
			onFinished(retParticle);
		}
	}

	/// <summary>
	/// Removes any earlier message and icon first, so only one message exists at a time. The
	/// message is cloned under the current menu content. It then waits until the message reports
	/// IsEnd, or until DestroyEffectLargeText removes it elsewhere, waits waitTime, and destroys
	/// it.
	/// </summary>
	private IEnumerator RunEffectLargeText(string prefabPath, int getCP, float cpDelayTime, float waitTime)
	{
		_Log.Y("ItemSynthContentSubBase.RunEffectLargeText() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		DestroyEffectLargeText();
		yield return StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent(prefabPath, delegate(MissionResultContentMessage _prefab)
		{
			if (_prefab == null)
			{
				Debug.LogWarning("MenuBgSynthDemo.RunEffectLargeText() File Not Found. Path:" + prefabPath);
			}
			else
			{
				largeText = MenuUtility.Clone<MissionResultContentMessage>(content.gameObject, _prefab.gameObject, blNullInit: false);
			}
		}, false, true));
		if (largeText != null)
		{
			largeText.gameObject.SetActive(value: true);
			cpGetIcon = null;
			// The icon is placed 100 units below the panel root's origin and animates getCP with
			// the fixed value 10 and the given delay.
			if (getCP > 0)
			{
				cpGetIcon = CPGetIcon.Create(content.panelRoot.gameObject);
				MenuUtility.SetLocalPositionY(cpGetIcon.gameObject, -100f);
				cpGetIcon.ReqGetCPIcon(getCP, 10, cpDelayTime);
			}
			while (largeText != null && !largeText.IsEnd())
			{
				yield return 0;
			}
			yield return new WaitForSeconds(waitTime);
			DestroyEffectLargeText();
		}
		_Log.Y("ItemSynthContentSubBase.RunEffectLargeText() E");
	}

	/// <summary>
	/// Safe to call repeatedly: each object is destroyed only if present, and its field is cleared.
	/// </summary>
	internal void DestroyEffectLargeText()
	{
		if (cpGetIcon != null)
		{
			MenuUtility.Destroy(cpGetIcon.gameObject);
			cpGetIcon = null;
		}
		if (largeText != null)
		{
			MenuUtility.Destroy(largeText.gameObject);
			largeText = null;
		}
	}

	/// <summary>
	/// Restores the menu background and clears IsRunDemo only; effects and any message stay until
	/// End or DestroyEffectLargeText removes them.
	/// </summary>
	internal void RunDemoForcedEnd()
	{
		ReqFadeMenuBg(blIn: true);
		isRunDemo = false;
	}
}
