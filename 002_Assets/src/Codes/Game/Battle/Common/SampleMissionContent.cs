/*
 * Content adapter that starts a battle. OnInitialize records the delivery, flags MissionController
 * as playing an event, and loads the common and battle UIs in coroutines whose callbacks fill
 * commonUIContent and missionUIContent. Open polls until both UIs exist and have started, sets up
 * the tutorial manager, clears preloads, opens the root hidden, reports completion, and shows
 * everything once ManagementControl is true. OnFinalize unregisters and destroys both UIs and pops
 * the audio listener pushed here.
 */
using System.Collections;
using UnityEngine;
using System.Reflection;

/// <summary>
/// Battleコンテントプレハブにアタッチするスクリプト
/// </summary>
/// <remarks>
/// Openされた後にMissionControllerが始動するので、初期化関係の処理やシーン読み込み処理はここから行うと良い。
/// だが、あくまでもそれが慣例というだけであって、他の場所から始めても（多分）大丈夫。
/// </remarks>
internal sealed class SampleMissionContent : StandardContentAdapterForNGUI
{
	/// <summary>
	/// PREFABっぽい名前
	/// </summary>
	[Obfuscation(Exclude=true)]
	internal static readonly string PREFAB_NAME = "Mission/Content/SampleMissionContent/SampleMissionContent";
	
	/// <summary>
	/// デバッグモード指定
	/// </summary>
	[SerializeField]
	internal bool isDebugTutorial = false;
	
	/// <summary>
	/// 共通UIのRoot情報
	/// </summary>
	private CommonUIAdditionalContent commonUIContent = null;
	
	/// <summary>
	/// バトルUIのRoot情報
	/// </summary>
	private MissionUIAdditionalContent missionUIContent = null;
	
	/// <summary>
	/// 引数から拾ってきた値を渡してくれる
	/// </summary>
	private MissionContentDelivery contentDelivery = null;
	
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="delivery">引数</param>
	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
		
		// 引数を保存する
		this.contentDelivery = (MissionContentDelivery)delivery;
		
		MissionController controller = MissionController.Instance;
		// イベントを再生中にして、ローディングを表示させない
		controller.isEventPlaying = true;
		
		// 共通UIロード
		base.StartCoroutine(CommonUIAdditionalContent.Create(this.gameObject, delegate(CommonUIAdditionalContent obj) {
			// Runs when the common UI finishes loading. Open waits on this field, and the same
			// object is handed to the controller here.
			this.commonUIContent = obj;
			// CONTENT管理に登録
			ContentManager.AddContent(commonUIContent.gameObject);
			controller.SetupUIAdditionalContent(this.commonUIContent);
			}));
		
		// バトルUIロード
		base.StartCoroutine(MissionUIAdditionalContent.Create(this.gameObject, delegate(MissionUIAdditionalContent obj) {
			this.missionUIContent = obj;
			// CONTENT管理に登録
			ContentManager.AddContent(missionUIContent.gameObject);
			}));
		
		// 引数に値がセットされていたら、正規のテストモード
		if (this.contentDelivery != null)
		{
			// With a delivery, the mission ID and map are fixed while the start data comes from
			// the delivery. isTutorial follows the database category of that mission ID.
			controller.missionID = 0;
			controller.debugMapID = "en_gra01";
			
			controller.missionStartRecieveData = this.contentDelivery.missionData;
			// もしチュートリアル用のミッションデータを渡されたら
			MissionData missionData = Database<MissionDatabase, MissionData>.Get(contentDelivery.missionData.missionId);
			controller.isTutorial = (missionData.category == MissionCategory.Tutorial);
		}
		else
		{
			// Without a delivery, the controller runs standalone and the serialized
			// isDebugTutorial flag decides tutorial mode.
			controller.standAloneMode = true;
			// Tag：ずっとチュートリアルで開始する（sample_tutorialのみ使用）
			controller.isTutorial = isDebugTutorial;
		}
		
		// 3dSoundのListenerはメインカメラから取得する様に強制する。
		SoundUtility.PushAudioListener3D(controller.mainCamera.gameObject);
	}
	
	/// <summary>
	/// 終了時
	/// </summary>
	public override void OnFinalize()
	{
		MissionController.Instance.StoreFriendAvatar();
		
		// 後片付け
		if (this.missionUIContent != null) {
			// Each UI is unregistered from ContentManager before it is destroyed. A UI whose load
			// never finished is still null and is skipped.
			ContentManager.RemoveContent(missionUIContent.gameObject);
			Destroy(this.missionUIContent.gameObject);
			}
		if (this.commonUIContent != null) {
			ContentManager.RemoveContent(commonUIContent.gameObject);
			Destroy(this.commonUIContent.gameObject);
			}
		
		// 復元
		SoundUtility.PopAudioListener();
		
		// Base cleanup runs last, after both UIs and the audio listener are released.
		base.OnFinalize();
	}
	
	/// <summary>
	/// 処理開始
	/// </summary>
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		// 共通UIが読み込まれるまで待機
		while (commonUIContent == null ||
			!commonUIContent.isStart) yield return null;
		
		// バトルUIが読み込まれるまで待機
		while (missionUIContent == null ||
			!missionUIContent.isStart) yield return null;
		
		// チュートリアルマネージャーの設定
		if (MissionTutorialManager.instance != null) 
		{
			// Set up only when a tutorial manager exists. It gets both UIs and is enabled only for
			// tutorial missions, and its pictures load before Setup.
			MissionTutorialManager.instance.commonUIContent = this.commonUIContent;
			MissionTutorialManager.instance.missionUIContent = this.missionUIContent;
			MissionTutorialManager.instance.isEnable = MissionController.Instance.isTutorial;
			
			// 説明コンテンツの読み込み
			yield return StartCoroutine(MissionTutorialManager.instance.LoadTutorialPicture());
			
			// 内部値のセットアップ
			MissionTutorialManager.instance.Setup();
		}
		
		// プリロード終わり
		yield return StartCoroutine(PreloadManager.ClearPreload());
		
		// ルート表示、非アクティブの時はStart()にこない。
		yield return StartCoroutine(base.Open(null));
		// The root is hidden right after opening. It is shown again only after the completion
		// callback, once ManagementControl turns true.
		LocalVisible = false;
		
		// 次のコンテナが表示されるのを待つ
		yield return null;
		
		// コールバック
		ContentManager.CallCompleted(onCompleted);
		
		// シーンの準備が整うのを待つ
		while (!ManagementControl) yield return null;
		// 黒幕が消えて見える様になった段階で、実際に表示
		LocalVisible = true;
		
		// イベント終了
		MissionController controller = MissionController.Instance;
		// Clears the flag set in OnInitialize, then shows both UIs and loads friends once the
		// scene is visible.
		controller.isEventPlaying = false;
		this.commonUIContent.LocalVisible = true;
		this.missionUIContent.LocalVisible = true;
		controller.PostLoadFriends();
	} // Open()
	
	/// <summary>
	/// シーンの終了要求を受けたらすぐに呼ばれる
	/// </summary>
	public override IEnumerator ReqClose(ContentFinishedCallback OnFinished)
	{
		// ルートを閉じる
		yield return StartCoroutine(base.ReqClose(null));
		
		// 完了報告を投げる
		ContentManager.CallFinished(OnFinished, true);
	} // ReqClose()

	/// <summary>
	/// 時間を戻しておく
	/// </summary>
	private void OnDestroy()
	{
		// Restores normal time scale whenever this content is destroyed, whatever the battle left
		// it at.
		Time.timeScale = 1.0f;
	} // OnDestroy()
}
