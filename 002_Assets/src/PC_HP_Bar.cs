/*
 * Draws the player's HP gauge and number. Each frame while updateOn is set, the shown HP closes
 * 20% of the gap to the real HP and snaps once within 1. Below 30% of max, the gauge, number and
 * text turn red and a warning base appears. A drop below the last recorded HP makes the number
 * swell to 1.2x and back over 0.3 s. UpdateTheNumber hands the easing to a 0.25 s iTween that
 * calls UpdateTheBar, and restores per-frame easing through UpdateOn.
 */
using UnityEngine;

class PC_HP_Bar : CombatUI
{
	[SerializeField] internal UISprite thisHPBar;
	[SerializeField] internal MenuNumberSprite hpNum;
	[SerializeField] internal MenuNumberSprite maxHpNum;

	[SerializeField] internal UISprite hpBase;
	[SerializeField] internal UISprite hpText;

	private float shownHP;
	private float oldHP;
	private bool isDamageScaleHpNum;
	private float damageScaleHpNumElapsedTime;

	internal bool updateOn = true;

	// 安全値ゲージの色
	private static readonly Color SafeColor = new Color( 0.0f, 240.0f / 255.0f, 255.0f / 255.0f, 1.0f );
	// 危険値ゲージの色
	private static readonly Color DangerHpNumColor = new Color( 1.0f, 0.0f, 0.0f, 1.0f );
	private static readonly Color DangerHpGaugeColor = new Color( 1.0f, 0.0f, 0.0f, 1.0f );
	// 危険通知を表示するHP基準値
	private static readonly float DangerZoneRatio = 0.3f;		// 30%
	// HPゲージのヒットアクション時間
	private static readonly float HpTransRatio = 0.2f;			// 0.2秒
	// HP表示ダメージアクション時間
	private static readonly float HpNumDamageScaleTime = 0.3f;	// 0.3秒
	// HP表示ダメージアクション拡大率
	private static readonly float HpNumDamageMaxScaleValue = 1.2f;


	void Awake()
	{

	}

	// Use this for initialization
	void Start()
	{
		shownHP = 0;
		// With no player, these defaults stay and Update does nothing; with a player both start at
		// current HP, so the first frame neither eases nor pulses.
		oldHP = float.MaxValue;
		// 安全値の場合は通知を非表示
		hpBase.alpha = 0.0f;

		if (player != null)
		{
			shownHP = player.attribute.HP;
			oldHP = player.attribute.HP;
		}
	}

	// Update is called once per frame
	void Update()
	{

		if (player != null && updateOn)
		{
			// The gap shrinks by 20% per frame, so easing speed depends on frame rate. For
			// example, shown 1000 and real 500 step to 900, then 820, and so on.
			float diff = player.attribute.HP - shownHP;

			// 差分が、設定したしきい値以下の場合、
			if ( Mathf.Abs( diff ) <= 1 )
			{
				// 体力ゲージが差分が少なくなったら一気に減らす(一気に減らさない場合、体力が若干残る場合があるため)
				shownHP = player.attribute.HP;
			}
			else
			{
				shownHP += diff * HpTransRatio;
				// Keeps the shown value between 0 and max even if the real HP falls outside that
				// range.
				shownHP = Mathf.Clamp( shownHP, 0, player.attribute.HP_MAX );
			}
			thisHPBar.fillAmount = shownHP / player.attribute.HP_MAX;

			if( hpNum != null )
			{
				hpNum.Value = (int)shownHP;
			}

			// 安全値と、危険値で表示を切り替える
			float hpRatio = player.attribute.HP / player.attribute.HP_MAX;
			// Danger is judged from the real HP rather than the eased value, so the colour changes
			// before the gauge has finished moving.
			if( hpRatio >= DangerZoneRatio )
			{
				// 安全値
				thisHPBar.color = SafeColor;
				hpNum.SpriteColor = SafeColor;
				hpBase.alpha = 0.0f;
				hpText.color = SafeColor;
			}
			else
			{
				// 危険値
				thisHPBar.color = DangerHpGaugeColor;
				hpNum.SpriteColor = DangerHpNumColor;
				hpBase.alpha = 1.0f;
				hpText.color = DangerHpGaugeColor;
			}

			// ダメージを受けたら拡大するアクションを行う
			if( player.attribute.HP < oldHP && isDamageScaleHpNum == false )
			{
				isDamageScaleHpNum = true;
				damageScaleHpNumElapsedTime = 0.0f;
			}
			if( isDamageScaleHpNum )
			{
				// ダメージを受けたら1.2倍に広がり戻る演出(tweenみたいｗ)
				damageScaleHpNumElapsedTime += Time.deltaTime;
				// Elapsed time maps to 0-180 degrees, and its sine rises 0 to 1 to 0. At 0.15 s
				// that is 90 degrees, giving the full 1.2 scale on x and y.
				float time = 180.0f * ( damageScaleHpNumElapsedTime / HpNumDamageScaleTime );
				time = Mathf.Clamp( time, 0.0f, 180.0f );

				float sin = Mathf.Sin( Mathf.PI * time / 180.0f );
				float addScale = ( HpNumDamageMaxScaleValue - 1.0f ) * sin;
				hpNum.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f ) + new Vector3( addScale, addScale, 1.0f );

				if( damageScaleHpNumElapsedTime >= HpNumDamageScaleTime )
				{
					hpNum.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
					isDamageScaleHpNum = false;
					// oldHP only catches up when the pulse ends, so damage taken during a pulse
					// does not start a second one.
					oldHP = player.attribute.HP;
				}
			}
		}

	}

	/// <summary>
	/// The number objects are destroyed along with the bar.
	/// </summary>
	internal override void OnDestroy()
	{
		if( hpNum != null )
		{
			Destroy( hpNum.gameObject );
		}
		if( maxHpNum != null )
		{
			Destroy( maxHpNum.gameObject );
		}
	}

	internal void UpdateTheNumber()
	{
		if (player == null)
		{
			return;
		}

		updateOn = false;

		// updateOn is off while this tween runs, so the per-frame easing does not fight it;
		// UpdateOn turns it back on when the tween completes.
		iTween.ValueTo(gameObject, iTween.Hash("from", shownHP, "to", player.attribute.HP, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "onupdatetarget", gameObject, "onupdate", "UpdateTheBar", "oncompletetarget", gameObject, "oncomplete", "UpdateOn")); 
	}

	internal void UpdateOn()
	{
		updateOn = true;
	}


	internal void UpdateTheBar(float newValue)
	{
		if (player == null)
		{
			return;
		}

		shownHP = newValue;
		thisHPBar.fillAmount = shownHP / player.attribute.HP_MAX;

		if( hpNum != null )
		{
			UpdateTheCounter( shownHP );
		}
	}

	internal void UpdateTheCounter(float newValue)
	{
		hpNum.Value = (int)newValue;
	}

	internal override void IndividualSetting()
	{
		if (player != null)
		{
			player.hpBar = this;

			// The display starts at full HP; Update then eases it to the real value.
			shownHP = player.attribute.HP_MAX;
			if( hpNum != null )
			{
				hpNum.Value = (int)shownHP;
			}

			if (maxHpNum != null)
			{
				maxHpNum.Value = (int)player.attribute.HP_MAX;
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
