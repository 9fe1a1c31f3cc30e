/*
 * Keeps one instance that pools and shows on-screen target markers over enemies, missiles and
 * breakable parts. SetBreakingSightSource must run first: it sets the attach point and creates
 * three hidden markers. The Show methods share one path: they project the target's world position
 * into GUI-camera space and reuse the first hidden pooled marker or instantiate a new one. They
 * then set its mode, play the appearance cue and link marker and target. breakingSights holds only
 * the markers now shown, while breakingSightObjectList holds every pooled marker; hiding moves a
 * marker out of the first list but keeps it in the pool until OnDestroy. Outside raid missions at
 * most three markers can be shown at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ブレイキングサイトの管理を行うクラス.
/// </summary>
internal sealed class BreakingSightManager : MonoBehaviour
{
	private static BreakingSightManager instance;
	private static readonly int BREAKING_SIGHT_INIT_CREATE_NUM = 3;
	private static readonly int BREAKING_SIGHT_MAX = 3;

	private GameObject breakingSightSource;

	/// <summary>
	/// Markers currently shown; a subset of breakingSightObjectList.
	/// </summary>
	private List<BreakingSight> breakingSights = new List<BreakingSight>();
	/// <summary>
	/// Every marker ever created, shown or hidden. CreateBreakingSight searches it for a free one.
	/// </summary>
	private List<BreakingSight> breakingSightObjectList = new List<BreakingSight>();

	private MissionController missionController;
	private MissionEnemyManager enemyManager;

	/// <summary>
	/// Any of these three flags makes IsSightsDisabled true, which blocks most Show methods.
	/// isAbilityInvoke also drives the state reset in Update.
	/// </summary>
	internal bool isAbilityInvoke = false;
	internal bool isPlayerConcentration = false;
	internal bool isTutorialInvalid = false;

	internal static BreakingSightManager Instance
	{
		get
		{
			return instance;
		}
	}
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		if( instance == null)
		{
			instance = this;
		}
		else
		{
			// A later duplicate destroys only this component, so the first instance stays the one
			// returned by Instance.
			Destroy(this);
		}
	}
	// Use this for initialization
	private void Start()
	{
		// Cached here, so Update and every method using these fields depend on Start having run.
		missionController = MissionController.Instance;
		enemyManager = MissionEnemyManager.Instance;
	}
	private void Update()
	{
		// Returns the mission from the breakSight state to normal as soon as no ability is being
		// invoked.
		if (isAbilityInvoke == false && missionController.nowState == MissionController.playState.breakSight)
		{
			missionController.nowState = MissionController.playState.normal;
		}
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		// Hides all shown markers first, then destroys every pooled object, null-checking each
		// entry.
		DestroyAllBreakingSight();

		foreach (var breakingSight in breakingSightObjectList)
		{
			if (breakingSight != null)
			{
				Destroy(breakingSight.gameObject);
			}
		}
		breakingSightObjectList.Clear();

		breakingSightSource = null;
		missionController = null;
		enemyManager = null;
	}

	/// <summary>
	/// ブレイキングサイトのアタッチ先を設定する。
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="mc">Mission Controller.</param>
	internal void SetBreakingSightSource(GameObject obj, MissionController mc)
	{
		breakingSightSource = obj;

		// Pre-creates BREAKING_SIGHT_INIT_CREATE_NUM markers, hidden, so the first Show calls
		// reuse them instead of instantiating.
		for (int i = 0; i < BREAKING_SIGHT_INIT_CREATE_NUM; i++)
		{
			GameObject breakingSight = Utility.Instantiate(mc.uiParent.gameObject, breakingSightSource);
			BreakingSight breakingSightInstance = breakingSight.GetComponent<BreakingSight>();
			breakingSightInstance.Hide();
			breakingSightObjectList.Add(breakingSightInstance);
		}
	}

	/// <summary>
	/// ブレイキングサイトの総数を返します
	/// </summary>
	/// <returns>ブレイキングサイトの総数</returns>
	internal bool IsBreakingSightExist()
	{
		// True when at least one marker is shown.
		return (breakingSights.Count > 0);
	}

	/// <summary>
	/// 新しいブレイキングサイトを生成できるかを返します
	/// </summary>
	/// <returns>生成できるか</returns>
	private bool IsBreakingSightMax()
	{
		// True means full: outside raids the cap is reached at three shown markers, while a raid
		// mission always returns false and so has no cap.
		return (!missionController.raidMission) ? (breakingSights.Count >= BREAKING_SIGHT_MAX) : false;
	}

	/// <summary>
	/// ブレイキングサイトを生成
	/// </summary>
	/// <param name="rot">rot.</param>
	/// <param name="pos">Position.</param>
	/// <returns>生成したブレイキングサイト</returns>
	private BreakingSight CreateBreakingSight(Vector3 pos, Quaternion rot)
	{
		BreakingSight breakingSight = null;
		// Returns null when full. Each Show method checks for null and then skips the mode, sound
		// and linking steps.
		if (!IsBreakingSightMax())
		{
			BreakingSight createBreakingSight = null;
			foreach (var breakingSightIns in breakingSightObjectList)
			{
				// The first hidden pooled marker is reused. Only when all are in use is a new one
				// instantiated and added to the pool.
				if (breakingSightIns.IsHide())
				{
					createBreakingSight = breakingSightIns;
					break;
				}
			}
			if (createBreakingSight == null)
			{
				GameObject breakingSightInstance = Utility.Instantiate(missionController.uiParent.gameObject, breakingSightSource);
				createBreakingSight = breakingSightInstance.GetComponent<BreakingSight>();
				breakingSightObjectList.Add(createBreakingSight);
			}

			createBreakingSight.transform.rotation = rot;
			createBreakingSight.transform.position = pos;
			createBreakingSight.Show();
			breakingSights.Add(createBreakingSight);
			breakingSight = createBreakingSight;
		}
		return breakingSight;
	}

	/// <summary>
	/// 指定したブレイキングサイトを削除
	/// </summary>
	/// <param name="breakingSight">Breaking sight.</param>
	internal void DestroyBreakingSight(BreakingSight breakingSight)
	{
		if (breakingSight != null)
		{
			// Removed from the shown list and hidden, but kept in the pool for reuse.
			breakingSights.Remove(breakingSight);
			breakingSight.Hide();
		}
	}

	/// <summary>
	/// 全てのブレイキングサイトを削除
	/// </summary>
	internal void DestroyAllBreakingSight()
	{
		if (breakingSights != null)
		{
			// Iterates backwards because DestroyBreakingSight removes from this same list. A
			// forward loop would skip the element after each removal.
			for (int i = breakingSights.Count - 1; i >= 0; i--)
			{
				DestroyBreakingSight(breakingSights[i]);
			}
		}
	}

	/// <summary>
	/// サイトを出せないチュートリアル状態かどうか
	/// </summary>
	/// <returns></returns>
	internal bool IsSightsDisabled()
	{
		if (isAbilityInvoke || isPlayerConcentration || isTutorialInvalid)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// ブレイキングサイトを追加可能か
	/// </summary>
	/// <returns></returns>
	internal bool IsAddEnableBreakingSight(EnemyCommonData target)
	{
		// All three checks are applied: sights not disabled, cap not reached, and the target has
		// no sight yet. ShowBreakingSight itself checks only the cap, through CreateBreakingSight.
		bool enable = true;
		if (IsSightsDisabled())
		{
			enable = false;
		}
		if (IsBreakingSightMax())
		{
			enable = false;
		}
		if (target.sight != null)
		{
			enable = false;
		}
		return enable;
	}

	/// <summary>
	/// ブレイキングサイトを出す
	/// </summary>
	/// <param name="target">敵対象</param>
	internal void ShowBreakingSight(EnemyCommonData target)
	{
		if (target != null)
		{
			UnityEngine.Camera guiCamera = missionController.guiCamera;
			UnityEngine.Camera mainCamera = missionController.mainCamera;
			Vector3 inst_pos = target.targetPivot.position;
			// Same world-to-GUI projection as the other Show methods. A target at the centre of
			// the main view gives viewport (0.5, 0.5) and lands at the GUI camera's centre, with z
			// flattened.
			inst_pos = mainCamera.WorldToViewportPoint(inst_pos);
			inst_pos = guiCamera.ViewportToWorldPoint(inst_pos);
			inst_pos.z = 0.0f;

			BreakingSight newBreakingSight = CreateBreakingSight(inst_pos, Quaternion.identity);
			if (newBreakingSight != null)
			{
				bool killed = target.KilledOrBroken();
				BreakingSight.SightMode sightMode;
				// Kill mode when the target is already killed or broken, Break mode otherwise.
				if (killed)
				{
					sightMode = BreakingSight.SightMode.Kill;
				}
				else
				{
					sightMode = BreakingSight.SightMode.Break;
				}

				newBreakingSight.SetModeAndColor(sightMode);
				PlayBreakingSightSE(target.gameObject);
				newBreakingSight.enemySelf = target;

				// Links the enemy to the marker; HideBreakingSight later reaches the marker
				// through target.sight.
				target.StartBreakingSight(newBreakingSight.gameObject);
			}
		}
	}

	/// <summary>
	/// ブレイキングサイト出現の効果音を鳴らす
	/// </summary>
	/// <param name="gameObject"></param>
	internal void PlayBreakingSightSE(GameObject gameObject)
	{
		// The cue plays only when SoundUtility.IsExistSE reports false for it.
		if (!SoundUtility.IsExistSE("COMBAT_BREAK_SIGHT_APPEAR"))
		{
			SoundUtility.PlaySE(gameObject, "COMBAT_BREAK_SIGHT_APPEAR");
		}
	}


	/// <summary>
	/// アドホック対象出現
	/// </summary>
	/// <param name="target"></param>
	internal void ShowAddHocEffectSight(EnemyCommonData target)
	{
		if(IsSightsDisabled())
		{
			return;
		}

		if (target != null)
		{
			// すでにブレイキングサイトを出している場合、一度消してから出す
			HideBreakingSight(target, true);

			UnityEngine.Camera guiCamera = missionController.guiCamera;
			UnityEngine.Camera mainCamera = missionController.mainCamera;
			Vector3 inst_pos = target.targetPivot.position;
			inst_pos = mainCamera.WorldToViewportPoint(inst_pos);
			inst_pos = guiCamera.ViewportToWorldPoint(inst_pos);
			inst_pos.z = 0.0f;

			BreakingSight newBreakingSight = CreateBreakingSight(inst_pos, Quaternion.identity);
			if (newBreakingSight != null)
			{
				BreakingSight.SightMode sightMode = BreakingSight.SightMode.AdHoc;
				newBreakingSight.SetModeAndColor(sightMode);
				PlayBreakingSightSE(target.gameObject);
				newBreakingSight.enemySelf = target;

				target.StartBreakingSight(newBreakingSight.gameObject);
			}
		}
	}

	/// <summary>
	/// 攻撃キャンセルブレイク対象出現
	/// </summary>
	/// <param name="target"></param>
	internal void ShowAttackCancelSight(EnemyCommonData target)
	{
		if (IsSightsDisabled())
		{
			return;
		}

		if (target != null)
		{
			// すでにブレイキングサイトを出している場合、一度消してから出す
			HideBreakingSight(target, true);

			UnityEngine.Camera guiCamera = missionController.guiCamera;
			UnityEngine.Camera mainCamera = missionController.mainCamera;
			Vector3 inst_pos = target.targetPivot.position;
			inst_pos = mainCamera.WorldToViewportPoint(inst_pos);
			inst_pos = guiCamera.ViewportToWorldPoint(inst_pos);
			inst_pos.z = 0.0f;

			BreakingSight newBreakingSight = CreateBreakingSight(inst_pos, Quaternion.identity);
			if (newBreakingSight != null)
			{
				BreakingSight.SightMode sightMode = BreakingSight.SightMode.AttackCancel;
				newBreakingSight.SetModeAndColor(sightMode);
				PlayBreakingSightSE(target.gameObject);
				newBreakingSight.enemySelf = target;

				target.StartBreakingSight(newBreakingSight.gameObject);
			}
		}
	}

	/// <summary>
	/// ミサイルに届くターゲットを出す
	/// </summary>
	/// <param name="target">敵対象</param>
	internal BreakingSight ShowMissileBreakSight(GameObject target)
	{
		BreakingSight newBreakingSight = null;
		if (IsSightsDisabled())
		{
			return null;
		}

		if (target != null)
		{
			UnityEngine.Camera guiCamera = missionController.guiCamera;
			UnityEngine.Camera mainCamera = missionController.mainCamera;
			Vector3 inst_pos = target.transform.position;
			inst_pos = mainCamera.WorldToViewportPoint(inst_pos);
			inst_pos = guiCamera.ViewportToWorldPoint(inst_pos);
			inst_pos.z = 0.0f;

			newBreakingSight = CreateBreakingSight(inst_pos, Quaternion.identity);
			if (newBreakingSight != null)
			{
				BreakingSight.SightMode sightMode = BreakingSight.SightMode.MissileBreak;
				newBreakingSight.SetModeAndColor(sightMode);
				PlayBreakingSightSE(target.gameObject);
				// Missile and parts markers are linked through breakObject rather than enemySelf.
				// HideMissileBreakSight matches on breakObject, while IsShowBreakingSight and
				// PressBreakingSight, which compare enemySelf, do not find them.
				newBreakingSight.breakObject = target;
			}
		}

		return newBreakingSight;
	}

	/// <summary>
	/// パーツ破壊用のターゲットを出す
	/// </summary>
	/// <param name="target"></param>
	internal void ShowPartsBreakSight(GameObject target)
	{
		if (IsSightsDisabled())
		{
			return;
		}

		if (target != null)
		{
			UnityEngine.Camera guiCamera = missionController.guiCamera;
			UnityEngine.Camera mainCamera = missionController.mainCamera;
			Vector3 inst_pos = target.transform.position;
			inst_pos = mainCamera.WorldToViewportPoint(inst_pos);
			inst_pos = guiCamera.ViewportToWorldPoint(inst_pos);
			inst_pos.z = 0.0f;

			BreakingSight newBreakingSight = CreateBreakingSight(inst_pos, Quaternion.identity);
			if (newBreakingSight != null)
			{
				BreakingSight.SightMode sightMode = BreakingSight.SightMode.PartsBreak;
				newBreakingSight.SetModeAndColor(sightMode);
				PlayBreakingSightSE(target.gameObject);
				newBreakingSight.breakObject = target;
			}
		}
	}

	/// <summary>
	/// ブレイキングサイトを消す
	/// </summary>
	/// <param name="target"></param>
	/// <param name="isForce">常時表示のものも消すか</param>
	internal void HideBreakingSight(EnemyCommonData target, bool isForce)
	{
		if (MissionTutorialManager.instance != null)
		{
			// Without force, an active tutorial that keeps sights on makes this a no-op.
			if (!isForce && MissionTutorialManager.instance.IsBreakingSightStayOn())
			{
				return;
			}
		}

		if( target != null )
		{
			// A target without a sight is left alone, so calling this twice is harmless.
			if (target.sight != null)
			{
				BreakingSight breakingSight = target.sight.GetComponent<BreakingSight>();
				DestroyBreakingSight(breakingSight);
				target.EndBreakingSight();
			}
		}
	}
	internal void HideBreakingSight(EnemyCommonData target)
	{
		HideBreakingSight(target, false);
	}

	internal void HideAllBreakingSigths()
	{
		// Only markers of enemies still alive are hidden; missile and parts markers are left
		// shown.
		var enemyList = enemyManager.GetAllEnemiesAlive();
		foreach (var enemy in enemyList)
		{
			HideBreakingSight(enemy, true);
		}
	}

	internal void HideMissileBreakSight(GameObject target)
	{
		foreach (var breakingSight in breakingSights)
		{
			if(breakingSight != null)
			{
				if (breakingSight.breakObject == target)
				{
					// Stops at the first match; continuing the foreach after DestroyBreakingSight
					// removed an element would break the enumeration.
					DestroyBreakingSight(breakingSight);
					break;
				}
			}
		}
	}

	internal bool IsShowBreakingSight(EnemyCommonData target)
	{
		bool ret = false;
		for (int i = 0; i < breakingSights.Count; i++)
		{
			if (breakingSights[i] != null && breakingSights[i].enemySelf == target)
			{
				ret = true;
				break;
			}
		}
		return ret;
	}

	internal void PressBreakingSight(EnemyCommonData target)
	{
		for (int i = 0; i < breakingSights.Count; i++)
		{
			if (breakingSights[i] != null && breakingSights[i].enemySelf == target )
			{
				breakingSights[i].OnPress(true);
				break;
			}
		}
	}

	internal GameObject ShowTapIt(GameObject addRootObj)
	{
		if (breakingSights != null && breakingSights.Count > 0)
		{
			// The tap hint goes on the first shown marker, whichever target it belongs to.
			var breakingSight = breakingSights[0];
			GameObject tapItObj = MenuUtility.FingerTapForBattleCreate(addRootObj, 0.0f, 0.0f);
			breakingSight.tapItObject = tapItObj;
			return tapItObj;
		}
		return null;
	}


	internal void ProcessShowTapItNearEnemy()
	{
		var missionControl = MissionController.Instance;
		if (breakingSights != null && breakingSights.Count >= 1 && missionControl != null)
		{
			EnemyCommonData preEnemy = null;
			GameObject preTapIt = null;
			for (int i = 0; i < breakingSights.Count; i++)
			{
				// If several markers carry a hint, the last one in list order is taken as the
				// previous holder.
				if (breakingSights[i].tapItObject != null)
				{
					preEnemy = breakingSights[i].enemySelf;
					preTapIt = breakingSights[i].tapItObject;
				}
			}

			EnemyCommonData closestEnemy = null;
			BreakingSight showTapItSight = null;
			// Only markers on enemies visible on screen and closer than 999 units are candidates.
			// With visible enemies at distances 12 and 5, the one at 5 is chosen.
			float minDistance = 999.0f;
			for (int i = 0; i < breakingSights.Count; i++)
			{
				if (breakingSights[i].enemySelf != null && breakingSights[i].enemySelf.isScreenVisible == true)
				{
					var distance = missionControl.thePlayer.transform.position - breakingSights[i].enemySelf.transform.position;
					if (distance.magnitude < minDistance)
					{
						minDistance = distance.magnitude;
						closestEnemy = breakingSights[i].enemySelf;
						showTapItSight = breakingSights[i];
					}
				}
			}

			// The hint is rebuilt only when the closest enemy changed. The old hint object is
			// destroyed only when a previous holder was found.
			if (closestEnemy != null && preEnemy != closestEnemy)
			{
				if (preEnemy != null)
				{
					GameObject.Destroy(preTapIt);
				}
				showTapItSight.tapItObject = MenuUtility.FingerTapCreate(showTapItSight.gameObject, 0.0f, 0.0f);
			}
		}
	}
}
