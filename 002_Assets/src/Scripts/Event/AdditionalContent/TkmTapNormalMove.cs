/*
 * Moves one flying object from a tap to the kizuna gauge. TapOn gives it a random upward impulse
 * and stores its point value and gauge. Update pushes it toward goal with a force of fixed size
 * each frame. Touching the collider named Number adds the points, plays effects and destroys the
 * object.
 */
using UnityEngine;

/// <summary>
/// 時めき剪定イベント用で表示する木がタップされたときに行われる挙動
/// </summary>
internal class TkmTapNormalMove : MonoBehaviour 
{
	// << フィールド >>
	private AdventurePanelKizunaGauge	gauge;				// 絆ゲージ取得
	
	[SerializeField] internal Vector2	goal;				// 目的地点		AdventurePanelTokimeKillsight内で設定
	[SerializeField] internal float		goalVelocity	= 20f;	// 着地速度
	[SerializeField] internal float		RandomSpeedMin	= 20f;	// 飛ぶ位置スピードミニマム
	[SerializeField] internal float		RandomSpeedMax	= 40f;	// 飛ぶ位置スピードマキシマム
	internal GameObject					GaugePanel;			// 取得曖昧
	internal float						vec_X;				// 着地ベクトル
	internal float						vec_Y;				// 着地ベクトル
	internal float						tempTan;			// オブジェ位置と目的地をもとにした.
	internal float						ang;				// tan-1で求めた.どのぐらい動かすかの変数
	
	// ハートお疲れサウンドのためのプレファブ作成
	[SerializeField] internal GameObject	tap_inPrefab;
	[SerializeField] internal GameObject	tap_RarePrefab;
	
	// 作業用
	[SerializeField] internal GameObject	plusNumberPrefab;	// プラス表示用
	internal int							addPoint;			// 加算する絆pt
	
	/// <summary>
	/// Start
	/// </summary>
	private void Start()
	{
	}
	
	// Tap時に音のSEと取得する絆ポイントを格納・＋数字の生成
	internal void TapOn(int point, AdventurePanelKizunaGauge kizunaGauge)
	{
		// XとYのforceをワールド測りでかけることで上に向いて力がかかる
		float randomNum			= UnityEngine.Random.Range( RandomSpeedMin , RandomSpeedMax );
		// The angle spans -π/2 to π/2 from vertical, so sine gives x and cosine gives a y that is
		// never negative. An angle of 0 sends the whole speed straight up; π/4 gives about 0.71 of
		// it on each axis.
		float randomRadNum		= UnityEngine.Random.Range( -0.5f  , 0.5f ) * Mathf.PI;
		float x					= Mathf.Sin(randomRadNum) * randomNum;
		float y					= Mathf.Cos(randomRadNum) * randomNum;
		
		rigidbody2D.AddForce( new Vector2 ( x, y ) );
		
		addPoint				= point;
		gauge					= kizunaGauge;	// 絆ゲージのパラメータ（取得値、限界値）を取得
	}
	
	// ゲーム内で着地後、消滅するOn_Trigger
	// Scew移動ではないので目的地で止まらない
	// コライダーはハートプレハブに依存（ハートというスプライトに付属されてる）Number事発射
	private void OnTriggerEnter2D( Collider2D target )
	{
		// Only an object named exactly Number counts, and its parent must carry
		// AdventurePanelKizunaGauge.
		if( target.gameObject.name == "Number")
		{
			// Number_kizuna（絆ポイント画像に付属させてるもの）
			AdventurePanelKizunaGauge a = target.gameObject.transform.parent.gameObject.GetComponent<AdventurePanelKizunaGauge>();
			a.KizunaValue += addPoint;
			
			// ハートがTapGaugeに到着した時（着地時）のSE
			SoundUtility.PlaySE( "SYSTEM_KIZUNA_POINT_GET" );
			
			// 着地後、エフェクト用プレファブ複製・座標格納
			ParticleSystem setEf			= Utility.Instantiate<ParticleSystem>( this.gameObject.transform.parent.gameObject ,
															 this.tap_inPrefab );
			// The effect is parented to this object's parent, so it outlives the Destroy below; it
			// is placed at this object's world position.
			setEf.gameObject.transform.position		= this.gameObject.transform.position;
			
			// 絆ポイントを＋_xxxx演出
			if( !a.isBondMax )
			{
				// The plus number appears only while the gauge is below bond max. It slides 60 to
				// 240 units right in local space over 0.7 seconds.
				GameObject	obj		= Utility.Instantiate( GaugePanel , plusNumberPrefab );
				obj.transform.position	= this.gameObject.transform.position;
				float	randomRadNum		= UnityEngine.Random.Range( 0f  , 180f );
				iTween.MoveTo( obj , iTween.Hash(
						"x"   , ( obj.transform.localPosition.x + ( 60.0f + randomRadNum ) ),		// 座標を変更
						"islocal" , true , 
						"time" , 0.7f , 
						"easetype"  , iTween.EaseType.easeOutBounce ) );
				// 絆ポイントを代入        ゲージを保持しているGameObjecty
				obj.GetComponent<MenuNumberSprite>().Value	= this.addPoint;
			}
			// 衝突相手（自身）を消去
			Destroy( this.gameObject );
		}
	}
	
	/// <summary>
	/// Destroy時
	/// </summary>
	void OnDestroy() {
		this.tap_inPrefab		= null;
		this.tap_RarePrefab		= null;
		this.plusNumberPrefab	= null;
    }
	
	/// <summary>
	/// エフェクト発射方向を上にする関数
	/// tan-1θ = α 
	/// ハートが飛ぶ角度連動での発射。    
	/// </summary>
	private void Update()
	{
		// 角度を取るために下を基底とした三角に変形
		tempTan	= Mathf.Abs(goal.y - transform.position.y) / Mathf.Abs(goal.x - transform.position.x);
		
		// 取った下を基底とした三角をラジアンに変換しとく。どのぐらい移動するかはこれで決まる
		ang		= Mathf.Atan(tempTan);
		
		// ハートのベクトルを返す
		Vector2 goalVector = new Vector2(0f, 0f);
		
		// 椅子と机の上のハートでXの移動が変わるからcos計算が必要
		goalVector.x	= Mathf.Cos(ang) * goalVelocity;
		// sin計算でｙの移動
		goalVector.y	= Mathf.Sin(ang) * goalVelocity;
		
		// 目的地と自分の座標の計算から基底が変わるので、下は目的地より上なのでマイナスに
		if (goal.x < transform.position.x)
		{ goalVector.x = goalVector.x * -1; }
		
		if (goal.y < transform.position.y)
		{ goalVector.y = goalVector.y * -1; }
		
		// XとYを取得（デバッグ用だから必要はないが一応）
		vec_X			= goalVector.x;
		vec_Y			= goalVector.y;
		// The force always has length goalVelocity. For a goal 3 right and 4 up, the angle is
		// atan(4/3), about 0.93 radians, and the force is (12, 16); a goal to the left or below
		// flips that component's sign.
		rigidbody2D.AddForce(goalVector);
		
		// 絆MAXポイントへ到達、絆ポイントを取った後に消す
		if ( gauge != null &&  gauge.isEnd )
		{
			// Once the gauge reports isEnd, each object still in flight destroys itself on its
			// next Update.
			Destroy( this.gameObject );
		}
	}
}
