/*
 * Shows a progress gauge with a percentage readout built from digit sprites, plus an optional
 * waiting animation, created from a resources prefab by Create. Each ProgressbarType selects one
 * set of objects in progressbarObjects. SetProgressbarType stores that set in
 * useProgressbarObjects, and SetRate and SetAnimationType then write to it, so a type must be
 * chosen before either is called. The last rate and animation are kept in currentGauge and
 * waitAnimation and replayed into the new set whenever the type changes. SetRate takes a value
 * from 0 to 1, clamps it for the gauge and turns it into up to three whole digits and one decimal
 * digit.
 */
using System;
using System.Collections;
using UnityEngine;

internal sealed class ProgressbarAdditionalContent : AdditionalContentAdapterForNGUI
{
	/// <summary>
	/// Values index progressbarObjects, and Max is the count the type loop walks, so the array
	/// needs at least Max entries.
	/// </summary>
	internal enum ProgressbarType: int
	{
		GaugeNetworkCaution_DarkBg = 0,
		GaugeNetworkCaution_LightBg,
		Max,
	}
	
	internal enum AnimationType : int
	{
		None = 0,
		Login,
		DataChecking,
		FirstDataDownloading,
		UpdateDataDownloading,
	}
	
	//ProgressbarTypeに紐づくすべてのオブジェクト
	[Serializable]
	private class ProgressbarObjects
	{
		[SerializeField] internal GameObject	rootObject = null;					// プログレスバーのルートオブジェクト
		[SerializeField] internal UISlider		downloadGauge = null;				// パーセント表示ゲージの実プログレス
		//パーセント値
		[SerializeField] internal UISprite		downloadNumber100_0 = null;			// パーセント値：　 　　100.0の位
		[SerializeField] internal UISprite		downloadNumber010_0 = null;			// パーセント値：　　　10.0の位
		[SerializeField] internal UISprite		downloadNumber001_0 = null;			// パーセント値：　　　 1.0の位
		[SerializeField] internal UISprite		downloadNumber000_1 = null;			// パーセント値：　　　 0.1の位
		[SerializeField] internal UISprite		downloadNumberPeriod = null;		// パーセント値：　　　 0.0.の小数点　
		
		//ログイン中アニメーションオブジェクト
		[SerializeField]	internal GameObject	animationLogin = null;				// ログイン中アニメーションのルートオブジェクト
		//データチェック中アニメーションオブジェクト
		[SerializeField]	internal GameObject	animationDataChecking = null;		// データチェック中アニメーションのルートオブジェクト
		//初回ダウンロード中アニメーションオブジェクト
		[SerializeField]	internal GameObject	animationFirstDataDownloading = null;	// 初回ダウンロード中アニメーションのルートオブジェクト
		//追加データダウンロード中アニメーションオブジェクト
		[SerializeField]	internal GameObject	animationUpdateDataDownloading = null;	// 追加ダウンロード中アニメーションのルートオブジェクト
	
		/// <summary>
		/// Each digit sprite is named by appending a digit from 0 to 9 to this base.
		/// </summary>
		[SerializeField] internal string 		downloadNumberNameBase = string.Empty;	// パーセント値の数字アトラス　ファイル名の規定部分のみ入力して下さい 例：　 notice_buttom_point_Y_XX（　 numberは含めない）
	}
	
	//プログレスバーに表示するもの
	[SerializeField]	private ProgressbarObjects[]	progressbarObjects = null;			// 全ProgressbarType
	[SerializeField] private UITexture 		spriteMask = null;						// マスク
	
	//プログレスバーの内部値
	private float										currentGauge;					// プログレスバーの値
	//現在実行中のプログレスバーオブジェクト
	private	ProgressbarObjects 					useProgressbarObjects = null;
	//現在アニメーション
	private AnimationType							waitAnimation = AnimationType.None;
	//プログレスバー作成用
	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/ProgressbarAdditionalContent/ProgressbarAdditionalContent";
	
	//プログレスバーのタイプと通信中アニメのタイプを指定して
	//プログレスバーを作成する
	internal static ProgressbarAdditionalContent Create(ProgressbarType type, AnimationType anime, bool needMask)
	{
		//プログレスバーを作成し初期化
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load (PREFAB_NAME, typeof(GameObject)));
		// The prefab must carry this component, or the calls below fail on null.
		ProgressbarAdditionalContent progress = gameObject.GetComponent<ProgressbarAdditionalContent>();
		//プログレスバーの初期設定
		progress.SetProgressbarType(type);
		//プログレスバーのマスクON/OFF
		progress.SetMask(needMask);
		//プログレスバーの値を0に
		progress.SetRate(0.0f);
		//アニメーションを切り替えて
		progress.SetAnimationType(anime);
		return progress;
	}

	/** プログレスバーを初期化する */
	internal override void OnInitialize()
	{
		Debug.Log("ProgressbarAdditionalContent.OnInitialize() S");
		base.OnInitialize();
		
		Debug.Log("ProgressbarAdditionalContent.OnInitialize() E");
	}
	
	protected override IEnumerator Start()
	{
		Debug.Log("ProgressbarAdditionalContent.Open() S");
		yield return StartCoroutine(base.Start());
		Debug.Log("ProgressbarAdditionalContent.Open() E");
	}
	
	//	再生終了要求
	public IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		Debug.Log("ProgressbarAdditionalContent.ReqClose() S");
		// Reports completion through the callback at once, with no closing transition, and the
		// coroutine ends in its first step.
		ContentManager.CallFinished(onFinished, true);
		Debug.Log("ProgressbarAdditionalContent.ReqClose() E");
		yield break;
	}
	
	//プログレスブバー裏のマスクをON/OFF
	private void SetMask(bool enable)
	{
		spriteMask.gameObject.SetActive(enable);
	}
	
	//進捗率をプログレスプーに設定
	internal void SetRate(float value)
	{
		UpdateGauge(value);
		//数値テキストに設定する為パーセンテージに変換する
		float percentComplete = value * 100.0f;
		UpdateGaugeLabel(percentComplete);	
	}
	//プログレスバーの表示を設定（どのタイプを使うか）
	internal void SetProgressbarType(ProgressbarType type)
	{
		// Every set's root is hidden except the chosen one, and all animations in every set are
		// turned off. SetRate and SetAnimationType then replay the stored rate and animation into
		// the chosen set; on the first call from Create these are still 0 and None.
		useProgressbarObjects = progressbarObjects[(int)type];
		//指定したタイプだけSetActive(true)する
		for(int idx = 0; idx < (int)ProgressbarType.Max; ++idx)
		{	
			progressbarObjects[idx].rootObject.SetActive(idx == (int)type);
			//全アニメーションを一旦オフ
			if(progressbarObjects[idx].animationLogin != null)
			{	progressbarObjects[idx].animationLogin.SetActive(false);}
			if(progressbarObjects[idx].animationDataChecking != null)
			{	progressbarObjects[idx].animationDataChecking.SetActive(false);}
			if(progressbarObjects[idx].animationFirstDataDownloading != null)
			{	progressbarObjects[idx].animationFirstDataDownloading.SetActive(false);}
			if(progressbarObjects[idx].animationUpdateDataDownloading != null)
			{	progressbarObjects[idx].animationUpdateDataDownloading.SetActive(false);}
		}
		//更新
		//プログレスバー値を再設定（利用プログレスバーが変わっているので）
		SetRate(currentGauge);
		//アニメーション再設定（利用プログレスバーが変わっているので）
		SetAnimationType(waitAnimation);
	}
	//通信中アニメの表示を設定（どのタイプを使うか）
	internal void SetAnimationType(AnimationType anime)
	{
		// Stored so a later type change can replay it; None leaves every animation in the set off.
		waitAnimation = anime;
		//指定したタイプだけSetActive(true)する
		if(useProgressbarObjects.animationLogin != null)
		{	useProgressbarObjects.animationLogin.SetActive(anime == AnimationType.Login);}
		if(useProgressbarObjects.animationDataChecking != null)
		{	useProgressbarObjects.animationDataChecking.SetActive(anime == AnimationType.DataChecking);}
		if(useProgressbarObjects.animationUpdateDataDownloading != null)
		{	useProgressbarObjects.animationUpdateDataDownloading.SetActive(anime == AnimationType.UpdateDataDownloading);}
		if(useProgressbarObjects.animationFirstDataDownloading != null)
		{	useProgressbarObjects.animationFirstDataDownloading.SetActive(anime == AnimationType.FirstDataDownloading);}
	}
	
	// ゲージの表示を更新
	private void UpdateGauge(float value)
	{
		// Stored clamped, so a replay after a type change always uses a value from 0 to 1.
		if(value < 0.0f)
		{
			value = 0.0f;
		}
		else if(value > 1.0f)
		{
			value = 1.0f;
		}
		
		currentGauge = value;
		useProgressbarObjects.downloadGauge.value = value;

		useProgressbarObjects.downloadGauge.ForceUpdate();
	}
	
	// 数値の表示を更新
	private void UpdateGaugeLabel(float percentComplete)
	{
		if(percentComplete < 0.0f)
		{
			percentComplete = 0.0f;
		}
		else if(percentComplete > 100.0f)
		{
			percentComplete = 100.0f;
		}
		// Example: 45.67 gives number 45 and digits 0, 4 and 5, and (45.67 % 1) * 10 truncates to
		// 6; 100 gives 1, 0, 0 and 0.
		int number = (int)(percentComplete);
		int percentHundredsColumn = (int)((number % 1000) / 100);
		int percentSingleColumn = (int)((number % 100) / 10);
		int percentTensColumn = (int)((number % 10));
		int percentFractionColumn = (int)(((percentComplete % 1.0f) * 10)); //少数第一位はなんか変数にならなかったのでパーセント％10の@小数点第一位*10にしている
		
		//setActiveのタイミングで更新してほしかったのですが
		//setActive(true)する前にスプライトの割り当てを行わないと黒くなってしまうので
		//使うプログレスバーの値が変更したとき、値の更新同時にを数字を更新します。
		string numberName = useProgressbarObjects.downloadNumberNameBase;
		useProgressbarObjects.downloadNumber100_0.spriteName = numberName + percentHundredsColumn;
		useProgressbarObjects.downloadNumber010_0.spriteName = numberName + percentSingleColumn;
		useProgressbarObjects.downloadNumber001_0.spriteName = numberName + percentTensColumn;
		useProgressbarObjects.downloadNumber000_1.spriteName = numberName + percentFractionColumn;

		//表示桁数調整	"010.9"→"10.9"など100.000からの数字を調整
		useProgressbarObjects.downloadNumber100_0.gameObject.SetActive( 100 <= number);
		useProgressbarObjects.downloadNumber010_0.gameObject.SetActive( 10 <= number);
		useProgressbarObjects.downloadNumber001_0.gameObject.SetActive(true);	// HACK: UWA対応(GC対策)
		useProgressbarObjects.downloadNumber000_1.gameObject.SetActive(true);	// HACK: UWA対応(GC対策)
		//"."を出してみる
		useProgressbarObjects.downloadNumberPeriod.gameObject.SetActive(true);	// HACK: UWA対応(GC対策)
	}

	/// <summary>
	/// Only logs; nothing is released here.
	/// </summary>
	internal void OnDestroy()
	{
		//メモリリークチェック用
		Debug.Log("OnDestroy()");
	}
}		
