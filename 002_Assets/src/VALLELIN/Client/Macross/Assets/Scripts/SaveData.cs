/*
 * Holds the player's persisted settings, login state, pending purchase data and per-list filter
 * and sort choices as one binary-serializable object. Create builds a fresh instance at VERSION
 * with device-dependent graphics and talk-animation defaults, while the serialization constructor
 * rebuilds an instance from a stream. After a load, AfterSetup runs UpVersionManager and then
 * Correct. Data with an out-of-range version is overwritten from a new Create instance, older
 * versions are migrated one step at a time through UpVersion, and enum and volume fields are then
 * clamped. GetObjectData throws for any version other than VERSION, so migration has to run before
 * the data is written.
 */
using System;
using UnityEngine;
using System.Linq;

/// <summary>
/// 最終セーブデータ
/// 
/// 保存する必要があるのか疑問なデータは、
/// セーブデータの更新に関する影響を少なくするためにも入れない方がいい
/// </summary>
[Serializable]
internal sealed class SaveData : DataBasis
{
	/// <summary>
	/// UpVersionManager treats this value as invalid, since it rejects any version &lt;=
	/// INITIAL_VERSION. The field initializer below starts at it, but the parameterless constructor
	/// overwrites it with VERSION.
	/// </summary>
	internal static readonly int INITIAL_VERSION = 0x0000;
	/// <summary>
	/// Raising VERSION needs a matching case in UpVersion for the previous value. With VERSION 5,
	/// cases 1 to 4 each migrate one step. A missing case throws inside UpVersion, which reports it
	/// as a fatal error.
	/// </summary>
	internal static readonly int VERSION = 0x0005;
	/// <summary>
	/// Exposes GraphicsQuality.Low as a compile-time constant under another name.
	/// </summary>
	internal static class GraphicsQualitiy { internal const GraphicsQuality Low = GraphicsQuality.Low; }
	internal static class GRAPHICS_QUALITY { internal const GraphicsQuality FAST = GraphicsQuality.Low; }
	
	
	// バージョン
	internal int version = SaveData.INITIAL_VERSION;
	
	// ログインユーザーのID
	internal string loginUsername;
	internal string loginPassword;
	
	// 今日はじめてのログインか？
	internal DateTime lastLoginTime = DateTime.MinValue;
	
	// userId（最近一度でも保存したことあるかないか判定用）
	internal int? userId = null;
	
	// キャラクター情報を作成したか
	internal bool isMakedCharacter = false;
	
	// アクト回復時の端末通知をONにするか
	internal bool notificationSettingOnActRecover = true;
	
	// 戦闘開始時のスピード設定値
	internal BattleSpeed battleSpeed = BattleSpeed.Normal;
	
	// グラフィック
	internal GraphicsQuality graphicsQuality;
	/// <summary>
	/// graphicsQuality, graphicsShadow and eventTalkAnimation have no initializers. Create fills
	/// them from the device setting data, but new SaveData() leaves them at the enum's zero value
	/// and false.
	/// </summary>
	internal GraphicsShadow graphicsShadow;
	
	// イベント会話アニメーション
	internal bool eventTalkAnimation;
	
	// カメラの設定値
	internal CameraDistance battleCameraDistance = CameraDistance.Normal;
	internal CameraControll battleCameraControll = CameraControll.Normal;
	internal CameraControll evlatroCameraControll = CameraControll.Normal;
	internal CameraControll homeCameraControll = CameraControll.Normal;
	/// <summary>
	/// Returns this same instance rather than a separate object, so writes made through option
	/// change this SaveData.
	/// </summary>
	internal SaveData option { get { return this; } }
	
	// サウンド
	internal float bgmVolume = 1.0f;
	/// <summary>
	/// In UpdateOptions each mute flag is combined with the matching enable...Download flag, so a
	/// channel can end up muted even while this flag is false.
	/// </summary>
	internal bool  bgmMute   = false;
	/// <summary>
	/// Volumes are expected in 0..1. Correct clamps loaded values into that range.
	/// </summary>
	internal float seVolume  = 1.0f;
	internal bool  seMute    = false;
	internal float voiceVolume = 1.0f;
	internal bool  voiceMute   = false;
	
	// ギルド本拠地(ペリステリウム)：BGMの再生許可オプション
	internal bool evlatroBgm = false;
	
	// Home参戦するフレンド：入室通知オプション
	internal bool friendVisit = true;
	
	// Home参戦するフレンド：バトル通知オプション
	internal bool friendArriving = true;
	
	// SW-2651:オプション画面に戻る時、フレンドモンスター　を再リクエスト
	internal bool enablePostLoadFriendAvatar = false;
	
	// シーン演出中に端末側でBGMを再生する「BGMDL機能」利用許可オプション
	internal bool enableBGMDownload = true;
	// シーン演出中に端末側で効果音を再生する「SEDL機能」利用許可オプション
	internal bool enableSEDownload  = true;
	// シーン演出中に端末側でボイス再生する「VoiceDL機能」利用許可オプション
	internal bool enableVoiceDownload  = true;
	// ワールドの挨拶演出を行う - MP利用許可オプション
	internal bool enableMPDownload    = true;
	
	/// <summary>
	/// アイテム購入時の検証用データ
	/// null - カラ、null以外 - 処理中
	/// </summary>
	internal string purchaseReceipt = null;
	/// <summary>
	/// The five purchase fields are reset together by ClearPurchaseReceipt. Correct calls it
	/// whenever purchaseReceipt is null, so loaded data without a receipt keeps no signature,
	/// transaction code, item name or path.
	/// </summary>
	internal string purchaseSignature = null;
	
	/// <summary>
	/// 支払い完了時にサーバーから得たトランザクションコード
	/// </summary>
	internal string purchaseTransactionCode = null;
	
	/// <summary>
	/// 購入したアイテム名
	/// </summary>
	internal string purchaseItemName = null;
	
	/// <summary>
	/// 購入の経路
	/// </summary>
	internal PurchasePathType purchasePathId = PurchasePathType.Shop;
	
	/// <summary>
	/// クエスト中断中データ
	/// </summary>
	internal object mission = null;
	
	// チュートリアル表示済みフラグ
	internal int[] infomationViewFlag = null;

	#region フィルター・ソート

	//所有アビリティ
	internal MenuFilterSortBundleSell.FilterType filterTypeAbility = MenuFilterSortBundleSell.FilterType.Max;
	/// <summary>
	/// Every list's filter and sort start at Max. Correct passes these Max defaults to
	/// Utility.EnumClamp as the second argument for each loaded value.
	/// </summary>
	internal MenuFilterSortBundleSell.SortType sortTypeAbility = MenuFilterSortBundleSell.SortType.Max;

	//所有アイテム
	internal MenuFilterSortBundleSell.FilterType filterTypeConsumeItem = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeConsumeItem = MenuFilterSortBundleSell.SortType.Max;

	//所有装備
	internal MenuFilterSortBundleSell.FilterType filterTypeEquip = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeEquip = MenuFilterSortBundleSell.SortType.Max;

	//所有素材
	internal MenuFilterSortBundleSell.FilterType filterTypeMaterial = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeMaterial = MenuFilterSortBundleSell.SortType.Max;

	//所有レシピ
	internal MenuFilterSortBundleSell.FilterType filterTypeRecipe = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeRecipe = MenuFilterSortBundleSell.SortType.Max;

	//家具募集リスト
	internal MenuFilterSortBundleSell.FilterType filterTypeHouse = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeHouse = MenuFilterSortBundleSell.SortType.Max;

	//武器生成一覧
	internal MenuFilterSortBundleSell.FilterType filterTypeGenerateEquip = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeGenerateEquip = MenuFilterSortBundleSell.SortType.Max;

	//アビリティ生成一覧
	internal MenuFilterSortBundleSell.FilterType filterTypeGenerateAbility = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeGenerateAbility = MenuFilterSortBundleSell.SortType.Max;

	//合成アイテム生成一覧
	internal MenuFilterSortBundleSell.FilterType filterTypeGenerateSynthItem = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeGenerateSynthItem = MenuFilterSortBundleSell.SortType.Max;

	//武器強化一覧
	internal MenuFilterSortBundleSell.FilterType filterTypeReinforceEquip = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeReinforceEquip = MenuFilterSortBundleSell.SortType.Max;

	//武器生成素材一覧
	internal MenuFilterSortBundleSell.FilterType filterTypeReinforceEquipMaterial = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeReinforceEquipMaterial = MenuFilterSortBundleSell.SortType.Max;

	//アビリティ強化一覧
	internal MenuFilterSortBundleSell.FilterType filterTypeReinforceAbility = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeReinforceAbility = MenuFilterSortBundleSell.SortType.Max;

	//アビリティ生成素材一覧
	internal MenuFilterSortBundleSell.FilterType filterTypeReinforceAbilityMaterial = MenuFilterSortBundleSell.FilterType.Max;
	internal MenuFilterSortBundleSell.SortType sortTypeReinforceAbilityMaterial = MenuFilterSortBundleSell.SortType.Max;

	#endregion

	//外部リソースDL初回処理完了フラグ
	internal bool isExternalResourceFirstDownloadOver = false;
	
	/// <summary>
	/// ホーム画面セール開始日
	/// </summary>
	internal int homeTouchSaleIconDay = 0;
	
	/// <summary>
	/// Serves Create as its starting point, and also supplies field-initializer defaults to
	/// Correct, ClearPurchaseReceipt, ClearContinuationData and ChangeUser. It sets version to
	/// VERSION but applies no device settings.
	/// </summary>
	private SaveData(){
		this.version = VERSION;
	}
	/// <summary>
	/// The global SerializeUtility.IsDeserializeAllowFail flag is forced to true only while
	/// Constructor fills this instance. The finally block restores the earlier value even if
	/// Constructor throws, so the setting does not carry into later deserializations.
	/// </summary>
	private SaveData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) {
		bool saveIsDeserializeAllowFail = SerializeUtility.IsDeserializeAllowFail;
		try{
			SerializeUtility.IsDeserializeAllowFail = true;
			SerializeUtility.Constructor( this, info, context );
		}finally{
			SerializeUtility.IsDeserializeAllowFail = saveIsDeserializeAllowFail;
		}
	}
	
	/// <summary>
	/// データを作成します（毎回新規で作成します）
	/// </summary>
	internal static SaveData Create() {
		// Begins from the parameterless constructor's field defaults and then overrides only the
		// device-dependent fields from InitDeviceSettingDatabase.
		SaveData ret = new SaveData();
		InitDeviceSettingData deviceSettingData = InitDeviceSettingDatabase.GetData();
		Debug.Log(
			"SaveData.Create 専用のデバイス設定を反映. settingData=[" + deviceSettingData + "]" +
			""
		);
		ret.graphicsQuality = deviceSettingData.graphics_quality;
		ret.graphicsShadow = deviceSettingData.graphics_shadow;
		// eventTalkAnimation is true only when the device setting equals MPOnSettingOn. Any other
		// value yields false.
		ret.eventTalkAnimation = (
			deviceSettingData.event_talk_animation == MPInitType.MPOnSettingOn
		);
		Debug.Log(
			"SaveData.Create" +
			" data==[" + ret + "]" +
			""
		);
		return ret;
	}

	public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		// For example, data holding version 0x3 when VERSION is 0x5 throws with "wrong save
		// version=0x3/0x5" instead of being written.
		if(this.version != VERSION){
			throw new System.Exception( "SaveData wrong save version=0x"+this.version.ToString("X")+"/0x"+VERSION.ToString("X") );
		}
		base.GetObjectData(info, context);
	}

	/// <summary>
	/// このデータがセーブ・ロードされた後に呼ばれます
	/// </summary>
	public override void AfterSetup() {
		// Migration has to run before Correct, so that clamping acts on values already converted
		// to the current enum layout. Correct and UpVersion catch their own exceptions, so this
		// catch mainly reports failures in UpVersionManager that occur outside UpVersion.
		try{
			this.UpVersionManager();
			this.Correct();
		}catch( System.Exception e ) {
			FatalError.Push(ErrorCode.SaveDataManager_Load_AfterSetup, null, "SaveData AfterSetup fail. e="+e);
			return;
		}
	}
	
	/// <summary>
	/// データを修正します
	/// </summary>
	internal void Correct() {
		try{
			// Defaults come from new SaveData() and not from Create. The second argument given for
			// graphicsQuality and graphicsShadow is therefore the enum's zero value, not the
			// device default.
			SaveData create = new SaveData();
			this.graphicsQuality = Utility.EnumClamp(this.graphicsQuality, create.graphicsQuality);
			this.graphicsShadow = Utility.EnumClamp(this.graphicsShadow, create.graphicsShadow);
			this.battleSpeed = Utility.EnumClamp(this.battleSpeed, create.battleSpeed);
			this.battleCameraDistance = Utility.EnumClamp(this.battleCameraDistance, create.battleCameraDistance);
			this.battleCameraControll = Utility.EnumClamp(this.battleCameraControll, create.battleCameraControll);
			this.evlatroCameraControll = Utility.EnumClamp(this.evlatroCameraControll, create.evlatroCameraControll);
			this.homeCameraControll = Utility.EnumClamp(this.homeCameraControll, create.homeCameraControll);
			// For example, a loaded bgmVolume of 1.3 becomes 1.0 and -0.2 becomes 0.0.
			this.bgmVolume          = Mathf.Clamp(this.bgmVolume, 0.0f, 1.0f);
			this.seVolume           = Mathf.Clamp(this.seVolume,  0.0f, 1.0f);
			this.voiceVolume        = Mathf.Clamp(this.voiceVolume,  0.0f, 1.0f);
			// A null receipt means no purchase is in progress, so every purchase field is reset.
			// When a receipt is present the purchase data is kept and only its path is clamped,
			// with Shop as the second argument.
			if(this.purchaseReceipt == null){
				this.ClearPurchaseReceipt();
			}else{
				this.purchasePathId = Utility.EnumClamp(this.purchasePathId, PurchasePathType.Shop);
			}
			// Ensures the tutorial flag array is non-null, though possibly empty, once Correct has
			// run.
			if(this.infomationViewFlag == null){
				this.infomationViewFlag = new int[0];
			}


			this.filterTypeAbility = Utility.EnumClamp(this.filterTypeAbility, create.filterTypeAbility);
			this.sortTypeAbility = Utility.EnumClamp(this.sortTypeAbility, create.sortTypeAbility);
			this.filterTypeConsumeItem = Utility.EnumClamp(this.filterTypeConsumeItem, create.filterTypeConsumeItem);
			this.sortTypeConsumeItem = Utility.EnumClamp(this.sortTypeConsumeItem, create.sortTypeConsumeItem);
			this.filterTypeEquip = Utility.EnumClamp(this.filterTypeEquip, create.filterTypeEquip);
			this.sortTypeEquip = Utility.EnumClamp(this.sortTypeEquip, create.sortTypeEquip);
			this.filterTypeMaterial = Utility.EnumClamp(this.filterTypeMaterial, create.filterTypeMaterial);
			this.sortTypeMaterial = Utility.EnumClamp(this.sortTypeMaterial, create.sortTypeMaterial);
			this.filterTypeRecipe = Utility.EnumClamp(this.filterTypeRecipe, create.filterTypeRecipe);
			this.sortTypeRecipe = Utility.EnumClamp(this.sortTypeRecipe, create.sortTypeRecipe);
			this.filterTypeHouse = Utility.EnumClamp(this.filterTypeHouse, create.filterTypeHouse);
			this.sortTypeHouse = Utility.EnumClamp(this.sortTypeHouse, create.sortTypeHouse);
			this.filterTypeGenerateEquip = Utility.EnumClamp(this.filterTypeGenerateEquip, create.filterTypeGenerateEquip);
			this.sortTypeGenerateEquip = Utility.EnumClamp(this.sortTypeGenerateEquip, create.sortTypeGenerateEquip);
			this.filterTypeGenerateAbility = Utility.EnumClamp(this.filterTypeGenerateAbility, create.filterTypeGenerateAbility);
			this.sortTypeGenerateAbility = Utility.EnumClamp(this.sortTypeGenerateAbility, create.sortTypeGenerateAbility);
			this.filterTypeGenerateSynthItem = Utility.EnumClamp(this.filterTypeGenerateSynthItem, create.filterTypeGenerateSynthItem);
			this.sortTypeGenerateSynthItem = Utility.EnumClamp(this.sortTypeGenerateSynthItem, create.sortTypeGenerateSynthItem);
			this.filterTypeReinforceEquip = Utility.EnumClamp(this.filterTypeReinforceEquip, create.filterTypeReinforceEquip);
			this.sortTypeReinforceEquip = Utility.EnumClamp(this.sortTypeReinforceEquip, create.sortTypeReinforceEquip);
			this.filterTypeReinforceEquipMaterial = Utility.EnumClamp(this.filterTypeReinforceEquipMaterial, create.filterTypeReinforceEquipMaterial);
			this.sortTypeReinforceEquipMaterial = Utility.EnumClamp(this.sortTypeReinforceEquipMaterial, create.sortTypeReinforceEquipMaterial);
			this.filterTypeReinforceAbility = Utility.EnumClamp(this.filterTypeReinforceAbility, create.filterTypeReinforceAbility);
			this.sortTypeReinforceAbility = Utility.EnumClamp(this.sortTypeReinforceAbility, create.sortTypeReinforceAbility);
			this.filterTypeReinforceAbilityMaterial = Utility.EnumClamp(this.filterTypeReinforceAbilityMaterial, create.filterTypeReinforceAbilityMaterial);
			this.sortTypeReinforceAbilityMaterial = Utility.EnumClamp(this.sortTypeReinforceAbilityMaterial, create.sortTypeReinforceAbilityMaterial);
		}catch( System.Exception e ) {
			// Fields already clamped before the failure keep their new values, and the later ones
			// are left as loaded. The method returns normally after reporting the error.
			FatalError.Push(ErrorCode.SaveDataManager_Load_Correct, null, "SaveData Correct fail. e="+e);
			return;
		}
	}
	
	private void UpVersionManager() {
		// 初期バージョンより前のデータが来たらエラー
		if( this.version <= INITIAL_VERSION || VERSION < this.version ) {
			Debug.LogWarning( "SaveData wrong load version=0x"+this.version.ToString("X")+"/0x"+VERSION.ToString("X") );
			SaveData newData = Create();
			this.CopyFromNotCallAfterSetup( newData );
		}
		// versionが一致するまでバージョンアップを行う
		else {
			// Each pass applies the step keyed by the current version and then increments it. For
			// example, data at version 2 runs cases 2, 3 and 4 and stops at 5. UpVersion swallows
			// its own exceptions, so a failed step still increments the version and the loop goes
			// on.
			while( this.version < VERSION ) {
				Debug.Log( "SaveData load version up from version=0x"+this.version.ToString("X")+"/0x"+VERSION.ToString("X") );
				this.UpVersion();
				this.version++;
			}
		}
	}
	
	private void UpVersion() {
		try{
			// newData supplies the device-based defaults that some migration steps copy into this
			// instance.
			SaveData newData = Create();
			switch( this.version ) {
			// This exception is caught below and reported as a fatal error, so it does not stop
			// the version loop.
			default: throw new System.Exception( "更新定義を忘れています. version=0x"+this.version.ToString("X") );
			case 0x0001:
				// 変更された列挙データの値の変換に対応
				// GraphicsQuality
				{
					// Version-1 data keeps graphicsQuality in the old enum layout, so its integer
					// is reread as GraphicsQuality_OLD_0001 and mapped by name. Normal and High
					// map to the new values. Every other value logs an error and becomes Low.
					GraphicsQuality_OLD_0001 old = (GraphicsQuality_OLD_0001)this.graphicsQuality;
					GraphicsQuality graphicsQuality = GraphicsQuality.Low;
					switch( old ) {
					default:
						Debug.LogError( "wrong oldGraphicsQuality=["+old+"("+(int)old+")]" );
						graphicsQuality = GraphicsQuality.Low;
						break;
					case GraphicsQuality_OLD_0001.Normal:	graphicsQuality = GraphicsQuality.Normal;	break;
					case GraphicsQuality_OLD_0001.High:		graphicsQuality = GraphicsQuality.High;		break;
					}
					this.graphicsQuality = graphicsQuality;
					Debug.Log( "change graphicsQuality old["+old+"("+(int)old+")] => new["+graphicsQuality+"("+(int)graphicsQuality+")]" );
				}
				// For version-1 data, eventTalkAnimation is set to Create's device default.
				this.eventTalkAnimation = newData.eventTalkAnimation;
				Debug.Log( "set eventTalkAnimation=["+this.eventTalkAnimation+"]" );
				break;
			case 0x0002:
				// SW-3421 端末名が指定のものだった場合は、対象外とする
				{
					// For version-2 data, eventTalkAnimation is reset to the device default only
					// when the device name matches one of the two listed models. On other devices
					// the stored value is kept.
					string deviceName = GetDeviceInfo.GetDeviceName();
					if(
						(deviceName==iPhoneGeneration.iPadAir1.ToString()) ||
						(deviceName==iPhoneGeneration.iPadMini2Gen.ToString()) ||
						false
					){
						this.eventTalkAnimation = newData.eventTalkAnimation;
						Debug.Log(
							"set eventTalkAnimation=[" + this.eventTalkAnimation + "]" +
							" deviceName=[" + deviceName + "]" +
							""
						);
					}else{
						Debug.Log(
							"skip set eventTalkAnimation" +
							" deviceName=[" + deviceName + "]" +
							""
						);
					}
				}
				break;
			case 0x0003:
				// Versions 3 and 4 each clear the first-download flag, so data from either version
				// leaves migration with isExternalResourceFirstDownloadOver set to false.
				this.ClearIsExternalResourceFirstDownloadOverForUpVersion();
				break;
			case 0x0004:
				this.ClearIsExternalResourceFirstDownloadOverForUpVersion();
				break;
			}
		}catch( System.Exception e ) {
			// Reports the error and returns normally, so UpVersionManager still increments the
			// version past the failed step.
			FatalError.Push(ErrorCode.SaveDataManager_Load_VersionUp, null, "SaveData UpVersion fail. version=0x"+version.ToString("X")+" e="+e);
			return;
		}
	}
	
	private void ClearIsExternalResourceFirstDownloadOverForUpVersion() {
		this.isExternalResourceFirstDownloadOver = false;
		Debug.Log("clear isExternalResourceFirstDownloadOver="+this.isExternalResourceFirstDownloadOver);
	}
	
	/// <summary>
	/// オプションに関する情報をクリアする（表示中に利用してはいけない）
	/// </summary>
	internal void ClearOptions() {
		// Option fields take Create's values, so graphics and talk animation get the device
		// defaults. Login, purchase, mission, tutorial flags, filter and sort settings and the
		// download-complete flag are not touched.
		SaveData initialData = SaveData.Create();
		this.notificationSettingOnActRecover = initialData.notificationSettingOnActRecover;
		this.graphicsQuality					= initialData.graphicsQuality;
		this.graphicsShadow						= initialData.graphicsShadow;
		this.eventTalkAnimation					= initialData.eventTalkAnimation;
		this.battleSpeed 						= initialData.battleSpeed;
		this.battleCameraDistance  	 			= initialData.battleCameraDistance;
		this.battleCameraControll   			= initialData.battleCameraControll;
		this.evlatroCameraControll 			= initialData.evlatroCameraControll;
		this.homeCameraControll 				= initialData.homeCameraControll;
		this.bgmVolume           				= initialData.bgmVolume;
		this.bgmMute			 				= initialData.bgmMute;
		this.seVolume           				= initialData.seVolume;
		this.seMute			     				= initialData.seMute;
		this.voiceVolume						= initialData.voiceVolume;
		this.voiceMute							= initialData.voiceMute;
		this.evlatroBgm 					= initialData.evlatroBgm;
		this.friendVisit        				= initialData.friendVisit;
		this.friendArriving     				= initialData.friendArriving;
		this.enableBGMDownload  				= initialData.enableBGMDownload;
		this.enableSEDownload   				= initialData.enableSEDownload;
		this.enableVoiceDownload				= initialData.enableVoiceDownload;
		this.enableMPDownload					= initialData.enableMPDownload;
		this.enablePostLoadFriendAvatar			= initialData.enablePostLoadFriendAvatar;
	}
	
	/// <summary>
	/// オプションに関する情報を反映する
	/// </summary>
	internal void UpdateOptions() {
		// A channel's effective mute is its own mute flag OR its download option being off. For
		// example, bgmMute false with enableBGMDownload false still mutes BGM. Volumes are passed
		// on unchanged.
		SoundManager.BGMSettingVolume	= this.bgmVolume;
		SoundManager.BGMSettingMute	= this.bgmMute || !this.enableBGMDownload;
		SoundManager.SESettingVolume	= this.seVolume;
		SoundManager.SESettingMute	= this.seMute || !this.enableSEDownload;
		SoundManager.VoiceSettingVolume	= this.voiceVolume;
		SoundManager.VoiceSettingMute	= this.voiceMute || !this.enableVoiceDownload;
	}
	
	internal void ClearPurchaseReceipt() {
		// Resets all five purchase fields together to their initializer values, which are null
		// strings and the Shop path.
		SaveData clearData = new SaveData();
		this.purchaseTransactionCode	= clearData.purchaseTransactionCode;
		this.purchaseReceipt			= clearData.purchaseReceipt;
		this.purchaseSignature			= clearData.purchaseSignature;
		this.purchaseItemName			= clearData.purchaseItemName;
		this.purchasePathId				= clearData.purchasePathId;
	}
	
	internal void ClearContinuationData() {
		SaveData initialData = new SaveData();
		this.mission = initialData.mission;
	}
	
	internal void ChangeUser() {
		// Resets per-user state: lastLoginTime to DateTime.MinValue, userId to null, the suspended
		// mission, and the purchase data. loginUsername, loginPassword and the option fields keep
		// their values.
		SaveData initialData = new SaveData();
		this.lastLoginTime = initialData.lastLoginTime;
		this.userId					= initialData.userId;
		this.ClearContinuationData();
		this.ClearPurchaseReceipt();
	}
	
	internal bool IsEnableEventTalkAnimation() {
		
		// Talk animation is enabled only when the option itself and the MP download permission are
		// both on.
		return this.eventTalkAnimation && this.enableMPDownload;
	}
	
	internal bool SpecialCorrect(){
		Debug.Log( "SaveData.SpecialCorrect" );
		bool effected = false;
		// 未設定の場合は強制OFFにする
		InitDeviceSettingData deviceSettingData = InitDeviceSettingDatabase.GetData();
		// Only the MPOffSettingOff device setting forces the option off. Any other setting leaves
		// the stored value.
		if(deviceSettingData.event_talk_animation == MPInitType.MPOffSettingOff){
			if(this.eventTalkAnimation){
				Debug.LogWarning( "SaveData.SpecialCorrect: clear eventTalkAnimation" );
				this.eventTalkAnimation = false;
				effected = true;
			}
		}
		// Returns true only when eventTalkAnimation was actually changed from true to false.
		return effected;
	}
}
