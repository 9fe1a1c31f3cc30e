using System.Collections;
using UnityEngine;
using System.Reflection;

/// <summary>
/// レイドバトルコンテントプレハブにアタッチするスクリプト
/// </summary>
/// <remarks>
/// SampleMissionContent のレイド版。Openされた後にMissionController（レイドモード）が始動するので、
/// MissionController と RaidMissionController が開始時に読む値はここで揃えておく。
/// </remarks>
internal sealed class SampleRaidMissionContent : StandardContentAdapterForNGUI
{
	/// <summary>
	/// PREFABっぽい名前
	/// </summary>
	[Obfuscation(Exclude=true)]
	internal static readonly string PREFAB_NAME = "RaidMission/Content/SampleRaidMissionContent/SampleRaidMissionContent";
	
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
	private RaidMissionContentDelivery contentDelivery = null;
	
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="delivery">引数</param>
	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
		
		// 引数を保存する
		this.contentDelivery = (RaidMissionContentDelivery)delivery;
		
		MissionController controller = MissionController.Instance;
		// レイドとして動かす（MissionController.Start()がRaidMissionControllerAIControllerを選ぶ）
		controller.raidMission = true;
		// イベントを再生中にして、ローディングを表示させない
		controller.isEventPlaying = true;
		
		// 共通UIロード（レイドボスのHPバーもここ）
		base.StartCoroutine(CommonUIAdditionalContent.Create(this.gameObject, delegate(CommonUIAdditionalContent obj) {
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
		
		// 引数に値がセットされていたら、正規のレイド
		if (this.contentDelivery != null)
		{
			controller.missionStartRecieveData = this.contentDelivery.missionData;
			
			// LoadRaidObjective()とRaidMissionControllerが読むレイドの情報
			MissionController.RaidExtraData raidExtraData = this.contentDelivery.missionData.raidExtraData;
			RaidMissionController raidController = RaidMissionController.Instance;
			raidController.raid_data = Database<RaidDatabase, RaidData>.Get(raidExtraData.raid_id);
			raidController.raid_lv = raidExtraData.raid_level;
			raidController.act_type = (raidExtraData.act_type > 0) ? raidExtraData.act_type : 1;
			raidController.tmp_raid_enemy_id = raidController.raid_data.origin_id;
			int raid_enemy_id = raidController.raid_data.raid_enemy_id;
			raidController.raid_enemy_data = RaidEnemyDatabase.GetFromIdLv(raid_enemy_id, raidExtraData.raid_level);
			raidController.raid_id = raidExtraData.raid_id;
			raidController.raid_enemy_name = raidController.raid_data.raid_enemy_name;
			raidController.raid_boss_platoon_total_damage = 0;
			raidController.raid_enemy_paramerter_data = Database<RaidEnemyParamerterDatabase, RaidEnemyParamerterData>.Get(raid_enemy_id);
		}
		else
		{
			controller.standAloneMode = true;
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
			ContentManager.RemoveContent(missionUIContent.gameObject);
			Destroy(this.missionUIContent.gameObject);
			}
		if (this.commonUIContent != null) {
			ContentManager.RemoveContent(commonUIContent.gameObject);
			Destroy(this.commonUIContent.gameObject);
			}
		
		// 復元
		SoundUtility.PopAudioListener();
		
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
		
		// プリロード終わり
		yield return StartCoroutine(PreloadManager.ClearPreload());
		
		// ルート表示、非アクティブの時はStart()にこない。
		yield return StartCoroutine(base.Open(null));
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
		Time.timeScale = 1.0f;
	} // OnDestroy()
}
