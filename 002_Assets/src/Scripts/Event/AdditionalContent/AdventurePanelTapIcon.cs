/*
 * Drives a tappable icon sprite. Init from the panel unlocks a Start coroutine that enables the
 * sprite's Rotation and then shows or hides two particle systems. Press messages pause the
 * rotation, and Enable or Disable toggle the particles. Every particle call also depends on
 * particleEffect; while it is false, Start only stops and hides the systems, and Enable and
 * Disable change just isEnabled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 剪定イベント用のボタン
/// </summary>
public class AdventurePanelTapIcon : MonoBehaviour 
{
	[SerializeField]
	[ImplAttribute]
	private UISprite mSprite			= null;
	
	[ImplAttribute]
	[SerializeField]
	private ParticleSystem mEffectPrefab	= null;
	
	[SerializeField]
	[ImplAttribute]
	private ParticleSystem mHitEffectPrefab	= null;
	
	/// <summary>
	/// Set by Init. Start polls it once per frame, so nothing past that wait runs until the panel
	/// calls Init.
	/// </summary>
	private bool isInit = false;
	
	private bool particleEffect = false;
	
	public UISprite uiSprite
	{
		get
		{
			return this.mSprite;
		}
	}
	
	public ParticleSystem effectPrefab
	{
		get
		{
			return this.mEffectPrefab;
		}
	}
	
	internal ParticleSystem effect
	{
		get;
		private set;
	}
	
	public ParticleSystem hiteffectPrefab
	{
		get
		{
			return this.mHitEffectPrefab;
		}
	}
	
	internal ParticleSystem hiteffect
	{
		get;
		private set;
	}
	
	internal bool isEnabled
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name='parent'>
	/// 親オブジェクト.
	/// </param>
	public void Init( AdventurePanel parent )
	{
		this.isInit		= true;
		this.isEnabled	= true;
		
		return ;
	}
	
	/// <summary>
	/// Start
	/// </summary>
	private IEnumerator Start()
	{
		while( !this.isInit )
			yield return null;
		
		// エフェクト移動用オブジェクトを追加
		var obj	= Utility.NewGameObject( this.gameObject );
		obj.transform.localPosition = new Vector3( 0, 0, -1f );
		
		{
			// effect and hiteffect are given the serialized references themselves, not new
			// instances, so playing or deactivating them acts on those same objects.
			this.effect		= effectPrefab;
			this.hiteffect	= hiteffectPrefab;
			
			{
				// 回転用の component を利用可能にする
				mSprite.GetComponent<Rotation>().enabled = true;
			}
			
			// isEnabled is still true here unless Disable ran between Init and this frame. The
			// else branch stops each system before deactivating its game object.
			if( this.isEnabled && particleEffect )
			{
				// パーティクル表示
				this.effect.gameObject.SetActive( true );
				this.hiteffect.gameObject.SetActive( true );
				
				// パーティクル展開
				this.hiteffect.Play();
				this.effect.Play();
			}
			else
			{
				effect.Stop();
				hiteffect.Stop();
				
				effect.gameObject.SetActive( false );
				hiteffect.gameObject.SetActive( false );
			}
		}
	
		yield return true;
	}
	
	/// <summary>
	/// プレス検知(SendMessageから呼ばれる)
	/// </summary>
	/// <param name='isPress'>
	/// プレスしているか.
	/// </param>
	public void OnPressWindow( bool isPress )
	{
		// 親オブジェクトにイベント呼び出し
		this.gameObject.SendMessage( "OnPress", isPress, SendMessageOptions.DontRequireReceiver );
		
		{
			// プレス中は回転を止める
			mSprite.GetComponent<Rotation>().enabled = !isPress;
		}
		
		return ;
	}
	
	/// <summary>
	/// 表示
	/// </summary>
	public void Enable()
	{
		// 有効にする
		this.isEnabled	= true;
		
		// The null checks matter because effect and hiteffect stay null until Start has passed its
		// Init wait; an early Enable only sets isEnabled.
		if( effect != null && particleEffect )
		{
			// パーティクル許可
			this.effect.gameObject.SetActive( true );
			this.effect.Play();
		}
		
		if( this.hiteffect != null && particleEffect )
		{
			// パーティクル許可
			this.hiteffect.gameObject.SetActive( true );
			this.hiteffect.Play();
		}
		
		return ;
	}
	
	/// <summary>
	/// Destroy
	/// </summary>
	internal void OnDestroy() 
	{
		// Drops the particle references when the icon is destroyed.
		this.mEffectPrefab		= null;
		this.effect				= null;
		this.mHitEffectPrefab	= null;
	}
	
	/// <summary>
	/// 非表示
	/// </summary>
	public void Disable()
	{
		// 無効にする
		this.isEnabled	= false;
		
		// Mirrors Enable: each system is stopped and deactivated only if it exists and
		// particleEffect is true, after the icon is marked disabled.
		if( effect != null && particleEffect )
		{
			// パーティクルを一時停止
			this.effect.Stop();
			this.effect.gameObject.SetActive( false );
		}
		
		if( this.hiteffect != null && particleEffect )
		{
			// パーティクルを一時停止
			this.hiteffect.Stop();
			this.hiteffect.gameObject.SetActive( false );
		}
		
		return ;
	}
}
