/*
 * A tappable on-screen sight that follows an enemy or a breakable object and, when pressed, starts
 * the player's breaking attack of the matching kind. Show parents it under the mission UI, resets
 * tap state and starts an iTween scale-and-spin intro, whose completion enables taps; Hide drops
 * references and deactivates it. Each frame, Update tints it by whether a press would be accepted,
 * spins its layers and projects the target through the main and GUI cameras. OnPress runs those
 * checks again, branches on mode, sets the break-sight state and asks BreakingSightManager to hide
 * or destroy sights.
 */
using UnityEngine;
using System.Collections;

internal class BreakingSight : MonoBehaviour
{
	[SerializeField]	private UIPanel					panel;
	[SerializeField]	private BoxCollider				boxCollider;
	[SerializeField]	private Transform				layer_1;
	[SerializeField]	private Transform				layer_2;
	[SerializeField]	private float					startScale;
	[SerializeField]	private float					rotationAmount;
	[SerializeField]	private float					animationTime;
	
	// エネミーから起動した時、設定する
	internal			EnemyCommonData					enemySelf;
	
	/// <summary>
	/// False from Show until the intro scale tween calls OnEndStartAnimation.
	/// </summary>
	private				bool							isTapEnable;	// タップを受け付けるか否か
	internal			bool							tapped;			// タップフラグ
	/// <summary>
	/// Set after 0.05 s of unpaused intro time. Until then, Update neither spins the layers nor
	/// follows the enemy.
	/// </summary>
	private				bool							endStartAnimation; // 出現テイーンが終わった時
	private				MissionController				mission;	
	private				PlayerCharacterOnMission		thePlayer;	
	internal			SightMode						mode;
	
	private				bool							isHide = true; // 表示判定
	private				Color							modeColor = Color.yellow;
	internal			GameObject						breakObject;
	internal			GameObject						tapItObject;	// タップ表示用に追加
	
	/// <summary>
	/// Normal and None share Break's value, so a switch on mode cannot tell the three apart.
	/// </summary>
	internal			enum SightMode
	{
		Break,
		Kill,
		AdHoc,
		AttackCancel,
		MissileBreak,
		PartsBreak,
		Normal = Break,
		None = Break,
	}
	
	/// <summary>
	/// Same gate as OnPress, used here only for tinting. It is false when taps are locked, the
	/// player or ability is missing, HP is under 1, or the mission is in neither nowPlay nor
	/// nimbusAbility. It is also false when the special attack is unusable outside MissileBreak and
	/// PartsBreak, or when the ability is not nowDead outside MissileBreak.
	/// </summary>
	private bool isEnablePress()
	{
		bool enable = true;
		
		if (!isTapEnable)
		{
			enable = false;
		}
		if (thePlayer == null || thePlayer.ability == null)
		{
			enable = false;
		}
		if (thePlayer != null && thePlayer.attribute.HP < 1f)
		{
			enable = false;
		}
		if (MissionController.Instance.nowState != MissionController.playState.nowPlay &&
			MissionController.Instance.nowState != MissionController.playState.nimbusAbility)
		{
			enable = false;
		}
		if (thePlayer != null && mode != SightMode.MissileBreak && mode != SightMode.PartsBreak && !thePlayer.isUseSpecialAttack(true, true))
		{
			enable = false;
		}
		if (thePlayer != null && thePlayer.ability != null && mode != SightMode.MissileBreak && thePlayer.ability.status != Ability.Status.nowDead)
		{
			enable = false;
		}
		
		return enable;
	}
	
	private void Start() {
	}
	
	private void Update()
	{
		UpdateColor();
		if (!isHide)
		{
			if (endStartAnimation)
			{
				// 回す
				layer_1.Rotate(new Vector3(0, 0, 1), Time.deltaTime * 30);
				layer_2.Rotate(new Vector3(0, 0, 1), -Time.deltaTime * 30);
				
				// 追従
				if (enemySelf != null)
				{
					Vector3 basePosition = enemySelf.targetPivot.position;
					
					// World to viewport on the main camera, then viewport to world on the GUI
					// camera, places the sight over the enemy on screen. z is zeroed, and the
					// local z is then fixed at -5.
					basePosition = mission.mainCamera.WorldToViewportPoint(basePosition);
					basePosition = mission.guiCamera.ViewportToWorldPoint(basePosition);
					
					basePosition.z = 0;
					
					transform.position = basePosition;
					transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -5f);
					
					// Raid Missionの時は非表示にしない。
					if (!mission.raidMission)
					{
						// Outside raid missions, the sight turns invisible while the enemy is off
						// screen, and once taps are allowed it also becomes untappable; in raids
						// it stays shown.
						panel.alpha = enemySelf.isScreenVisible ? 1f : 0f;

						if (isTapEnable)
						{
							boxCollider.enabled = enemySelf.isScreenVisible;
						}
					}
                    if (tapItObject != null)
                    {

                        tapItObject.transform.position = basePosition;
                        // The tap hint sits 120 units left of the sight's local x, at local z -10
                        // and unit scale.
                        tapItObject.transform.localPosition = new Vector3(transform.localPosition.x - 120f, transform.localPosition.y, -10f);

                        tapItObject.transform.localScale = Vector3.one;

                    }
				}
			}
			
			// 壊されるパーツの追従
			if (enemySelf == null && breakObject != null)
			{
				// Breakable parts are followed without waiting for the intro and are never hidden
				// by visibility.
				Vector3 basePosition = breakObject.transform.position;
					
				basePosition = mission.mainCamera.WorldToViewportPoint(basePosition);
				basePosition = mission.guiCamera.ViewportToWorldPoint(basePosition);
						
				basePosition.z = 0;
						
				transform.position = basePosition;
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -5f);
                
			}
		}
	}
	
	internal void OnDestroy()
	{
		// Hide also calls this, so hiding drops every reference and destroys the tap hint. A sight
		// shown again needs enemySelf or breakObject set anew.
		enemySelf = null;
		mission = null;
		thePlayer = null;
		
		if (tapItObject != null)
		{
			Destroy(tapItObject);
			tapItObject = null;
		}
		
		breakObject = null;
	}
	
	private IEnumerator StartAnimation()
	{
		// Grows from startScale to 2 while turning by rotationAmount over animationTime. The scale
		// tween's oncomplete sends OnEndStartAnimation to this object.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2f, 2f, 1f), "time", animationTime, "easetype", iTween.EaseType.linear, "oncomplete", "OnEndStartAnimation"));
		iTween.RotateBy(gameObject, iTween.Hash("amount",Vector3.forward * rotationAmount, "time", animationTime, "easetype", iTween.EaseType.linear));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.05f));
		
		endStartAnimation = true;
		
		layer_2.gameObject.SetActive(true);				// 中央の目を表示
		
		// Nothing follows this wait; for example, animationTime 0.5 gives a further 0.35 s of
		// unpaused time before the coroutine ends.
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(animationTime - 0.15f));
		
		yield return true;
	}
	
	private void OnEndStartAnimation()
	{
		isTapEnable = true;
		
		// Raid Missionの時以外は非表示にする。
		if (enemySelf != null && !mission.raidMission)
		{
			// Only the collider is set here; Update handles visibility.
			boxCollider.enabled = enemySelf.isScreenVisible;
		}
	}
	
	internal void Show()
	{
		// Calls made while the sight is visible do nothing, so the intro runs once per Show after
		// a Hide.
		if (isHide)
		{
			gameObject.SetActive(true);
			
			isHide = false;
			
			mission = MissionController.Instance;
			
			transform.parent = mission.uiParent;
			transform.localScale = Vector3.one * startScale;
			
			thePlayer = mission.thePlayer;
			isTapEnable = false;
			
			if (enemySelf != null)
			{
				// Enemy sights start untappable. Outside raid missions, OnEndStartAnimation and
				// Update then set the collider from the enemy's on-screen flag.
				boxCollider.enabled = false;
			}
			
			endStartAnimation = false;
			tapped = false;
			
			UpdateColor();
			
			StartCoroutine(StartAnimation());
		}
	}
	internal void Hide()
	{
		isHide = true;
		OnDestroy();
		gameObject.SetActive(false);
	}
	
	internal bool IsHide()
	{
		return isHide;
	}
	
	internal void SetModeAndColor(SightMode sightMode)
	{
		// Only Kill turns red; every other mode is yellow. The color is applied at once, and
		// UpdateColor dims it whenever a press would be refused.
		mode = sightMode;
		
		Color color = Color.yellow;
		
		switch (mode)
		{
		case SightMode.Break:
			color = Color.yellow;
		break;
			
		case SightMode.Kill:
			color = Color.red;
		break;
			
		case SightMode.AdHoc:
		case SightMode.AttackCancel:
		case SightMode.MissileBreak:
		case SightMode.PartsBreak:
			color = Color.yellow;
		break;
		}
		
		modeColor = color;
		UpdateColor();
	}
	
	private void UpdateColor()
	{
		Color baseColor = modeColor;
		
		if (!isEnablePress())
		{
			// Halves RGB but keeps alpha; for example, yellow (1,1,0,1) becomes (0.5,0.5,0,1).
			baseColor = new Color(baseColor.r / 2f, baseColor.g / 2f, baseColor.b / 2f, baseColor.a);
		}
		
		UISprite one 	= layer_1.gameObject.GetComponent<UISprite>();
		UISprite two	= layer_2.gameObject.GetComponent<UISprite>();
		
		if (one != null)
		{
			one.color = baseColor;
		}
		
		if (two != null)
		{
			two.color = baseColor;
		}
	}
	
	internal IEnumerator WaitForSecondsAndBoundByPause(float seconds)
	{
		float timeElapsed = 0;
		
		while (timeElapsed < seconds)
		{
			// Time advances only while the mission is unpaused. Frames still yield during a pause,
			// so the wait stretches by the pause length.
			if (!MissionController.Instance.isPause)
			{
				timeElapsed += Time.deltaTime;
			}
			
			yield return null;
		}
		
		yield return true;
	}
	
	internal void OnPress(bool isDown)
	{
		if (!isTapEnable)
		{
			return;
		}
		
		// 味方死んでたら。
		if (thePlayer != null && thePlayer.attribute.HP < 1f)
		{
			return;
		}
		
		if (((MissionController.Instance.nowState != MissionController.playState.nowPlay) &&
			(MissionController.Instance.nowState != MissionController.playState.nimbusAbility)) || thePlayer == null)
		{
			return;
		}
		
		// 壊し演出で必殺技が発射されないように
		switch (mode)
		{
		// MissileBreak and PartsBreak skip the special-attack check. In every other mode, an
		// unusable special attack cancels the press by clearing isDown.
		case SightMode.MissileBreak:
		case SightMode.PartsBreak:
			break;
		
		default:
			if (!thePlayer.isUseSpecialAttack(true, true))
			{
				isDown = false;
			}
			break;
		}
		
		if (isDown)
		{
			// A press acts only when the ability is nowDead or the mode is MissileBreak. The
			// cancel flag is reset first and set again only for AttackCancel.
			if ((thePlayer.ability != null) && (thePlayer.ability.status == Ability.Status.nowDead || mode == SightMode.MissileBreak))
			{
				thePlayer.breakingAttackCanseledStatus = false;
				
				switch (mode)
				{
				case SightMode.AttackCancel:
					// AttackCancel prepares an AdHoc breaking attack against enemySelf, so it
					// needs an enemy sight.
					thePlayer.breakingAttackCanseledStatus = true;
					AbilityManager.Instance.isInAbilitySequence = true;
					thePlayer.ability.abilityTarget = enemySelf.attribute;
					thePlayer.ability.PrepareBreakingAttack(SightMode.AdHoc);
					thePlayer.SetState(PlayerCharacterOnMission.PlayerState.BreakingAttack);
					break;
				
				case SightMode.MissileBreak:
					// Missile sights rely on breakObject: its position places the raid explosion,
					// and the object is then destroyed.
					thePlayer.abilityManager.ShowCriticalHitEffect();
					RaidMissionController.Instance.missileBreakBom(breakObject.transform.position);
					Destroy(breakObject.gameObject);
				break;
				
				case SightMode.PartsBreak:
					// Direct part damage and its effect happen only if the player is already in a
					// breaking attack. In every case, the part count rises and a PartsBreak attack
					// starts against the player's current target.
					if (thePlayer.state == PlayerCharacterOnMission.PlayerState.BreakingAttack)
					{
						if (thePlayer.targetEnemy.damagedAbility == null)
						{
							// A missing damagedAbility falls back to an Ability found in the
							// player's children, or to a new one added to the player.
							thePlayer.targetEnemy.damagedAbility = thePlayer.gameObject.GetComponentInChildren<Ability>();
							
							if (thePlayer.targetEnemy.damagedAbility == null)
							{
								thePlayer.targetEnemy.damagedAbility = thePlayer.gameObject.AddComponent<Ability>();
							}
						}
						
						// KILL SIGHT以外の画面外攻撃
						Damage.MeleeBreakSightDamage(thePlayer.ability.breakingAbility, thePlayer.attribute, thePlayer.targetEnemy.attribute, 0);
						
						SoundUtility.PlaySE(thePlayer.gameObject, "COMBAT_CRITICAL_HIT");
						StartCoroutine(RaidMissionController.Instance.partsBreakEffect());
					}

					RaidMissionController.Instance.partsBreakAdd();
					
					AbilityManager.Instance.isInAbilitySequence = true;
					thePlayer.ability.abilityTarget = thePlayer.targetEnemy.attribute;
					thePlayer.ability.PrepareBreakingAttack(SightMode.PartsBreak);
					thePlayer.SetState(PlayerCharacterOnMission.PlayerState.BreakingAttack);
				break;
					
				default:
					// Break, Kill, AdHoc and the aliases of Break retarget the player to enemySelf
					// and prepare the attack of this sight's mode.
					thePlayer.ChangeTarget(enemySelf, true);
					AbilityManager.Instance.isInAbilitySequence = true;
					thePlayer.ability.abilityTarget = enemySelf.attribute;
					thePlayer.ability.PrepareBreakingAttack(mode);
					thePlayer.SetState(PlayerCharacterOnMission.PlayerState.BreakingAttack);
					break;
				}
				
				// An active nimbusAbility state is kept; any other state becomes breakSight.
				if (MissionController.Instance.nowState != MissionController.playState.nimbusAbility)
				{
					MissionController.Instance.nowState = MissionController.playState.breakSight;
				}
				
				BreakingSight breakingSight = null;
				if(enemySelf != null)
				{
					// Enemy sights are hidden through the manager. Sights without an enemy are
					// destroyed: only this one for part and missile sights, and all sights
					// otherwise.
					BreakingSightManager.Instance.HideBreakingSight(enemySelf, true);
				}
				else
				{
					if(mode == SightMode.PartsBreak || mode == SightMode.MissileBreak)
					{
						breakingSight = gameObject.GetComponent<BreakingSight>();
						BreakingSightManager.Instance.DestroyBreakingSight(breakingSight);
					}
					else
					{
						BreakingSightManager.Instance.DestroyAllBreakingSight();
					}
					
				}
				
			}
		}
	}
	
}
