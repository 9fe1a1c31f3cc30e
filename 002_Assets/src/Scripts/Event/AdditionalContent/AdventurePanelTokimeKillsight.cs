/*
 * Runs a timed tap target for the kizuna gauge event. Init hides the sight, and SetEventData loads
 * the time limit and the odds for each hit group. Show plays the start particle, then unlocks
 * clicks and the countdown. Each click spawns one to three objects that fly to the gauge carrying
 * a randomly drawn point value. When the countdown in Update reaches zero, TapEnd shows the
 * panel's push icon, plays the success effect and, two seconds later, sends OnCompleteMessage to
 * the manager.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
/// <summary>
/// 時めき剪定イベントの照準クラス
/// </summary>
public sealed class AdventurePanelTokimeKillsight : MonoBehaviour 
{
	/// <summary>
	/// パーティクルID
	/// </summary>
	public enum Particle
	{
		/// <summary>
		/// These values are used as indices into particlePrefabs, so the array order must match
		/// this order.
		/// </summary>
		Start,
		Loop,
		Success,
		Faild,
		Limit,
	}
	
	[SerializeField]
	[ImplAttribute]
	private GameObject			mSight			= null;			// 照準画像
	
	[SerializeField]
	private	GameObject			tapEffectPrefab;				// タップエフェクト 
	[SerializeField]
	private GameObject			tapNormalPrefab;				// タップ時使用の発光オブジェクト
	[SerializeField]
	private AdventurePanelKizunaGauge 	kizunaGauge;			// ゲージ取得
	
	[SerializeField]
	private float				leftTime		= 10.0f;		// 表示時間
	private bool				mClick			= false;		// クリックフラグ
	
	[SerializeField]
	private Transform			topLeftAnchor;					// 左上アンカーポイント
	[SerializeField]
	private ParticleSystem[]	mParticlePrefabs = new ParticleSystem[4];	// パーティクルプレファブ（順番固定）
	/// <summary>
	/// Index 0 stays zero. Indices 1 to 3 hold the normal odds and 4 to 6 the limit-break odds;
	/// each trio sums to 1 when its weights total more than zero.
	/// </summary>
	private float[]				groupProbability = new float[7];	// グループ別の抽出率
	
	[SerializeField]
	private AdventurePanelKizunaTimer timer;
	
	private AdventurePanel		parent;								// 親オブジェクト
	private EventData			eventData;							// 親オブジェクトから取得した読み込みデータ格納用
	private ParticleSystem		particleLoop		= null;			// ループ再生パーティクル一時格納用
	/// <summary>
	/// Set by Show once clicks are allowed. While it is true, Update counts leftTime down, and it
	/// is cleared when time runs out.
	/// </summary>
	private bool				isStartTap			= false;		// プレイ開始時呼び出し
	
	// << プロパティ >>
	public GameObject sightObj
	{
		get
		{
			return this.mSight;
		}
	}
	
	public bool isClick
	{
		get
		{
			return this.mClick;
		}
	}
	// << パブリック関数 >>
	
	public ParticleSystem[] particlePrefabs
	{
		get { return this.mParticlePrefabs; }
		set { this.mParticlePrefabs = value; }
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="parent">親オブジェクト</param>
	public void Init( AdventurePanel parent	)
	{
		this.parent	= parent;
		// 照準を非表示に
		sightObj.SetActive(false);
	}
	
	/// <summary>
	/// EventDatafileから呼び出した値格納
	/// </summary>
	internal void SetEventData() {
		// If eventCommon is missing, nothing is changed. If only eventData is missing, leftTime
		// keeps its current value, but the limits and odds are still loaded.
		eventData = AdventureManager.instance.eventCommon;

		if( eventData == null ) 
		{
			return;
		}
		// パネルタップ可能時間（照準を表示している時間を格納）
        if( AdventureManager.instance.eventData != null )
		{
            // Results 0 and 1 both read result_1_remain_time; any other value leaves leftTime
            // unchanged.
            switch( AdventureManager.instance.eventData.selectedEventResult )
			{
			case 0:
				leftTime	= eventData.result_1_remain_time; break;
			case 1:
				leftTime	= eventData.result_1_remain_time; break;
			case 2:
				leftTime	= eventData.result_2_remain_time; break;
			case 3:
				leftTime	= eventData.result_3_remain_time; break;
			}
		}
		
		// 絆ゲージの限界値
		kizunaGauge.bond_limit_1	= eventData.bond_limit_1;
		kizunaGauge.bond_limit_2	= eventData.bond_limit_2;
		
		// 最大値でroundして各グループに当選する確率を算出
		// 通常時の各グループ当選確率
		float totalProbability	= 0.0f;
		totalProbability	+= eventData.bond_hit_group1_weight;
		totalProbability	+= eventData.bond_hit_group2_weight;
		totalProbability	+= eventData.bond_hit_group3_weight;
		groupProbability[1]	= eventData.bond_hit_group1_weight / totalProbability;
		groupProbability[2]	= eventData.bond_hit_group2_weight / totalProbability;
		groupProbability[3]	= eventData.bond_hit_group3_weight / totalProbability;
		
		// 絆MAX時の各グループ当選確率
		totalProbability	= 0.0f;
		totalProbability	+= eventData.bond_hit_group4_weight;
		totalProbability	+= eventData.bond_hit_group5_weight;
		totalProbability	+= eventData.bond_hit_group6_weight;
		groupProbability[4]	= eventData.bond_hit_group4_weight / totalProbability;
		groupProbability[5]	= eventData.bond_hit_group5_weight / totalProbability;
		groupProbability[6]	= eventData.bond_hit_group6_weight / totalProbability;
	}
	
	/// <summary>
	/// 絆ポイントを計算させる関数
	/// </summary>
	/// <returns>The kizuna point.</returns>
	private int GetKizunaPoint() {
		if( eventData == null ) 
		{
			return 0;
		}
		
		// num lies between 0 and 1, and comparing it with running sums picks a group. With odds
		// 0.5, 0.3 and 0.2, a draw of 0.65 fails 0.5, passes 0.8 and picks group 2. NaN odds make
		// every comparison false, so the last group is taken.
		float num	= UnityEngine.Random.Range( 0.0f, 1.0f );
		float AccumulatedProb = 0;
		
		// Limit break switches to groups 4 to 6. The point count is an integer drawn from the
		// group's min up to, but excluding, its max.
		if( kizunaGauge.isLimitBreak ) 
		{
			AccumulatedProb = groupProbability[4];
			if (num < AccumulatedProb ) {
				return UnityEngine.Random.Range( eventData.bond_hit_group4_min, eventData.bond_hit_group4_max );
			}
			AccumulatedProb += groupProbability[5];
			if (num < AccumulatedProb ) {
				return UnityEngine.Random.Range( eventData.bond_hit_group5_min, eventData.bond_hit_group5_max );
			}
			return UnityEngine.Random.Range( eventData.bond_hit_group6_min, eventData.bond_hit_group6_max );
			
		} else {
		
			AccumulatedProb = groupProbability[1];
			if (num < AccumulatedProb ) {
				return UnityEngine.Random.Range( eventData.bond_hit_group1_min, eventData.bond_hit_group1_max );
			}
			AccumulatedProb += groupProbability[2];
			if (num < AccumulatedProb)
			{
				return UnityEngine.Random.Range( eventData.bond_hit_group2_min, eventData.bond_hit_group2_max );
			} else {
				return UnityEngine.Random.Range( eventData.bond_hit_group3_min, eventData.bond_hit_group3_max );
			}
		}
	}
	/// <summary>
	/// クリック時に呼び出される
	/// </summary>
	private void OnClick()
	{
		// 同時に表示するハートの数
		int num = 1;
		
		iTween.Stop(gameObject);
		if( kizunaGauge.isLimitBreak ) 
		{
			// The integer overload excludes the upper bound, so this yields 2 or 3.
			num = UnityEngine.Random.Range( 2 , 4 );		// ランダムで２～３個表示
		}
		ParticleSystem ef = Utility.Instantiate<ParticleSystem>(
				this.sightObj.gameObject,
				tapEffectPrefab );
		// 星が飛び出すSE
		SoundUtility.PlaySE( "SYSTEM_KIZUNA_TAP" );
		
		ef.Play();

		// 個数分実行する
		for( int i = 0; i < num ; i++ ) {

			// クリック時に照準が存在していればハートの発射を行う
			if( sightObj != null   &&  sightObj.activeInHierarchy )
			{
				// プレハブ複製（点数分）
				ParticleSystem Obj = Utility.Instantiate<ParticleSystem>(
					this.sightObj.gameObject,
					tapNormalPrefab );

				TkmTapNormalMove moveObj	= Obj.gameObject.GetComponent<TkmTapNormalMove>();
				// Under limit break the launch speed range is raised by 20% at the low end and 10%
				// at the high end, and the homing force by 5%. With field defaults 20, 40 and 20,
				// these become 24, 44 and 21.
				if ( kizunaGauge.isLimitBreak ) 
				{
					// 絆MAX時にはtkm_TapNormalの移動速度を早くする
					moveObj.RandomSpeedMin	= moveObj.RandomSpeedMin * 1.2f;
					moveObj.RandomSpeedMax	= moveObj.RandomSpeedMax * 1.1f;
					moveObj.goalVelocity	= moveObj.goalVelocity * 1.05f;
				}
							
				// 親オブジェクト・目的地設定
				moveObj.GaugePanel			= parent.KizunaGauge.gameObject;
				// The goal is the top-left anchor's world position; TkmTapNormalMove pushes toward
				// it with force each frame.
				moveObj.goal.x				= topLeftAnchor.position.x;
				moveObj.goal.y				= topLeftAnchor.position.y;
				
				// 最大値ランダム判定呼び出し・絆ゲージパラメータ受け渡し・移動開始
				moveObj.TapOn( GetKizunaPoint(), kizunaGauge );
			}
		}
		
		// クリックイベントを１回しか呼び出せないようにする
		mClick	= true;
	}
	
	// 照準表示
	public IEnumerator Show() 
	{
		// 照準表示
		sightObj.SetActive(true);
		sightObj.collider.enabled = false;
		
		// 照準が表示する時にSEをならす
		SoundUtility.PlaySE( "SYSTEM_HONEY_SITE_APPEAR" );
		
		// 照準子オブジェクトLoopコピー・Playで保持
		particleLoop	= Utility.Instantiate<ParticleSystem>( this.sightObj.gameObject , particlePrefabs[1].gameObject );
		// The loop particle is created now but stopped and cleared, so it stays invisible until
		// the start particle's wait has passed.
		particleLoop.Stop();
		particleLoop.Clear();
		
		// ループ前（スタート）は関数で処理
		ParticleSystem particle	= Utility.Instantiate<ParticleSystem>( this.sightObj.gameObject , particlePrefabs[0].gameObject );
		var prefabParticle		= particle.gameObject.GetComponent<DestroySelf>();
		// Waits 0.01 seconds less than the start particle's DestroySelf wait; for example, a wait
		// of 1.0 gives 0.99 seconds.
		float waitTime			= prefabParticle.wait - 0.01f;			// 次のパーティクル再生時間-0.01f
		yield return ( new WaitForSeconds( waitTime ) );
		
		// Hide or ClickAnimation may have destroyed the loop during the wait; a destroyed Unity
		// object compares equal to null here.
		if( particleLoop != null ) {
			// ループさせて保持
			particleLoop.Play(true);
		}
		
		// クリックを許可
		sightObj.collider.enabled = true;
		
		// プレイ開始処理へ
		isStartTap	= true;
	}
	
	// 終了演出
	private	IEnumerator TapEnd()
	{
		// 時めき剪定用獲得アイコンを表示する
		parent.pushIcon.gameObject.SetActive( true );
		
		if( parent.characterCollider != null	)
		{
			// 獲得アイコンを押せるように
			parent.characterCollider.enabled	= true;
		}
		
		// 消える照準演出
		yield return StartCoroutine( ClickAnimation() );
		
		// メッセージ終了ボタンが出るまで遅延
		yield return new WaitForSeconds( 2 );
		
		// Panel側のUpdate(時めき用)内へ
		AdventureManager.instance.gameObject.SendMessage( "OnCompleteMessage" );
	}

	// 照準時に存在しているパーティクルをサイズ変換
	private void SetValueSize( float value )
	{
		if( particleLoop != null ) {
			particleLoop.startSize = value;
		}
	}
	
	// 照準削除（時めき剪定イベント用）
	public IEnumerator Hide()
	{
		// Acts only while the sight is active. The loop particle is destroyed without a null
		// check, so Show must have created it first.
		if( sightObj.activeSelf )
		{
			sightObj.collider.enabled	= false;
			
			// ループさせていたパーティクルを消去
			Destroy(particleLoop.gameObject);
			
			// 照準消去（打ち消し）演出じゃなく外れた演出なのでFaildのみで
			yield return parent.StartCoroutine( PlayOnshotParticle( Particle.Faild ) );	
			
			// Deactivation waits until the Faild particle instance is gone, because
			// PlayOnshotParticle only returns at that point.
			sightObj.SetActive(false);
		}
	}

	public IEnumerator ClickAnimation()
	{
		
		// Does nothing once Hide has deactivated the sight. Disabling the collider first blocks
		// further clicks during the success effect.
		if( sightObj.activeSelf ) 
		{
			sightObj.collider.enabled	= false;
			
			// スタート時に呼び出したプレファブ・ループ用を消去
			if( particleLoop != null ) 
			{
				Destroy(this.particleLoop.gameObject);
			}
			
			// 照準ヒットSE
			SoundUtility.PlaySE( "SYSTEM_HONEY_SITE_HIT" );
			
			yield return parent.StartCoroutine( PlayOnshotParticle( Particle.Success ) );
			
		}
	}
	
	private IEnumerator PlayOnshotParticle( Particle id )
	{
		ParticleSystem particle	= Utility.Instantiate<ParticleSystem>( 
									this.sightObj.gameObject ,
									particlePrefabs[ (int) id ].gameObject );
		// Waits frame by frame until the instance is destroyed, so something else must destroy it
		// or this coroutine never ends.
		while( particle != null )
		{
			yield return null;
		}
		
		yield break;
	}
	
	/// <summary>
	/// Destroy時呼び出し
	/// </summary>
	internal void OnDestroy() 
	{
		this.tapEffectPrefab	= null;
		this.tapNormalPrefab	= null;
		this.mSight				= null;
		this.mParticlePrefabs	= null;
	}
	
	/// <summary>
	/// 開始時呼び出しUpdate
	/// </summary>
	void Update () 
	{
		// 照準クリック時、照準を表示してUpdate開始
		if (isStartTap)
		{
			leftTime = leftTime - Time.deltaTime;
			if( leftTime < 0 )
			{
				leftTime = 0;
				// Clearing isStartTap before starting TapEnd makes the end sequence run once per
				// Show.
				isStartTap = false;
				timer.SetLeftTime(leftTime);
				
				StartCoroutine( this.TapEnd() );
				
			}
			else
			{
				// オーバーフローしていない場合はそのまま
				timer.SetLeftTime(leftTime);
			}
		}
	}
}
