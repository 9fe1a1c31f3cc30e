/*
 * Queues atlases, animator controllers, ability effect prefabs and field map prefabs for
 * background loading and hands them back once loaded. The Preload methods add Wait entries to
 * static dictionaries and clear isFinihsed. Update on the singleton starts at most one loader at a
 * time, taking controllers, then maps, atlases and effects. Each loader marks its entry Ready,
 * pauses unless someone is polling, then clears isLoading. The Get methods return an asset only in
 * the Ready state and otherwise null. PollingPreload waits until nothing is pending; ClearPreload
 * waits for the running load, then empties every table. Friend avatars can also be parked as named
 * children of the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Language = SaveDataDefine.Language;
/// <summary>
/// Preloadマネージャ
/// 主にロード時間圧縮のための処理
/// </summary>
internal sealed class PreloadManager : SingletonMonoBehaviour<PreloadManager>
{
	#region PreloadManager
	/// <summary>
	/// Preload通常処理状態
	/// </summary>
	enum State
	{
		/// <summary>
		/// リスト登録済み/処理待機中
		/// </summary>
		Wait,
		/// <summary>
		/// ローディング中
		/// </summary>
		Loading,
		/// <summary>
		/// キャッシュ済み
		/// </summary>
		Ready,
		/// <summary>
		/// エラー
		/// </summary>
		Error,
	}

	/// <summary>
	/// プリロードAtlasデータ保持クラス
	/// </summary>
	private class PreloadAtlasData
	{
		/// <summary>
		/// Filled when the load finishes; readers only receive it once state is Ready.
		/// </summary>
		internal UIAtlas atlas { get; set; }
		internal State state { get; set; }
	}
	/// <summary>
	/// プリロードAnimatorControllerデータ保持クラス
	/// </summary>
	private class PreloadAnimatorControllerData
	{
		internal RuntimeAnimatorController controller { get; set; }
		/// <summary>
		/// Kept so Update can hand it to LoadAnimatorController.
		/// </summary>
		internal AvatarInformation avatarInfo { get; set; }
		internal State state { get; set; }
	}
	/// <summary>
	/// プリロードEffectKeyデータ保持クラス
	/// </summary>
	private class PreloadEffectKeyData
	{
		internal GameObject effect { get; set; }
		internal State state { get; set; }
	}
	/// <summary>
	/// プリロードMapデータ保持クラス
	/// </summary>
	private class PreloadMapData
	{
		internal GameObject model { get; set; }
		/// <summary>
		/// Computed at registration and passed to LoadMap.
		/// </summary>
		internal string resourcePath { get; set; }
		internal State state { get; set; }
	}
	#endregion

	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal PreloadManager() : base(false)
	{
	}

	#region Table
	/// <summary>キャッシュ済みAtlas一時保持用辞書</summary>
	private static Dictionary<AtlasId, PreloadAtlasData> dictAtlasCache = new Dictionary<AtlasId, PreloadAtlasData>();
	/// <summary>キャッシュ済みRuntimeAnimatorController一時保持用辞書</summary>
	private static Dictionary<string, PreloadAnimatorControllerData> dictAnimatorControllerCache = new Dictionary<string, PreloadAnimatorControllerData>();
	/// <summary>キャッシュ済みプレハブ一時保持用辞書 AbilityEffect用</summary>
	private static Dictionary<string, PreloadEffectKeyData> dictEffectKeyCache = new Dictionary<string, PreloadEffectKeyData>();
	/// <summary>キャッシュ済みプレハブ一時保持用辞書 FieldMap用</summary>
	private static Dictionary<string, PreloadMapData> dictMapCache = new Dictionary<string, PreloadMapData>();

	/// <summary>キャッシュから削除するエフェクトキーのリスト</summary>
	private static List<string> listRemoveEffectKeyCache = new List<string>();
	/// <summary>プリロード中に戦闘が始まったときに残りはキャンセルする用 戦闘中には必要のないキャラモーションを破棄</summary>
	private static List<string> listAnimatorControllerCancel = new List<string>();
	/// <summary>プリロード処理中か否か</summary>
	private static bool isLoading = false;

	/// <summary>プリロードが完了するとtrueになる</summary>
	private static bool isFinihsed = true;
	/// <summary>プリロード中でポーリングするとtrue</summary>
	private static bool isPolling = false;

	/// <summary>プリロード処理のAvatarController</summary>
	private static AvatarController tempAvatarController = null;
	#endregion

	#region Constant
	/// <summary>SinletonMonobehaviour Resident</summary>
	protected override void OnInitialize()
	{
		ResidentRoot.Add(SingletonMonoBehaviour<PreloadManager>.Instance);
	}

	/// <summary>
	/// プリロードを行うタイミングの指定
	/// 1フレームにロードを複数呼ばないように
	/// </summary>
	private static readonly float PRELOAD_INTERVAL_SEC = 0.25f;

	/// <summary>
	/// Preloadホスト用のAvatarControllerの子として配置
	/// </summary>
	private static readonly string FRIEND_NAME_FORMAT = "Friend{0}";
	#endregion
	#region Atlas
	/// <summary>
	/// Atlasのプリロード
	/// NOTE:Awakeなどから呼びだす
	/// </summary>
	/// <param name="atlasId">プリロードするAtlasId</param>
	internal static void PreloadAtlas(AtlasId atlasId)
	{
		// A registered id is ignored whatever its state, so a loading or stalled atlas is not
		// queued again.
		if(dictAtlasCache.ContainsKey(atlasId))
		{
			return;
		}

		// Any new entry marks preloading unfinished until an idle Update finds nothing left to
		// start.
		isFinihsed = false;
		dictAtlasCache[atlasId] = new PreloadAtlasData(){ atlas=null, state=State.Wait };
	}

	/// <summary>
	/// プリロードしたAtlasを取得する
	/// </summary>
	/// <param name="atlasId">取得するAtlasId</param>
	/// <returns>プリロードしたUIAtlas</returns>
	/// <returns>プリロードできなかった場合はnull</returns>
	internal static UIAtlas GetPreloadedAtlas(AtlasId atlasId)
	{
		PreloadAtlasData atlasData;
		if(dictAtlasCache.TryGetValue(atlasId, out atlasData))
		{
			if(atlasData.state == State.Ready)
			{
				return atlasData.atlas;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}
	#endregion
	#region RuntimeAnimatorController
	/// <summary>
	/// RuntimeAnimatorControllerのプリロード
	/// </summary>
	/// <param name="info">キャラ情報</param>
	internal static void PreloadAnimatorController(AvatarInformation info)
	{
		// The key is the Mission controller path from model type and weapon category, so avatars
		// sharing both share one entry.
		string path = AvatarInformation.MakeControllerPath(AvatarControllerType.Mission, info.modelType, info.weaponCategory, string.Empty);

		if(dictAnimatorControllerCache.ContainsKey(path)){
			// 登録済み
			return;
		}

		// 現在処理中の存在しないキャラモーション削除リストの作成
		foreach(string controllerPath in dictAnimatorControllerCache.Keys)
		{
			// Every controller registered earlier goes on the cancel list, so once Update is idle
			// only the newest remains; e.g. registering A then B drops A. Update skips the list
			// while a load runs, so an entry being loaded survives until its loader finishes.
			listAnimatorControllerCancel.Add(controllerPath);
		}

		isFinihsed = false;

		dictAnimatorControllerCache[path] = new PreloadAnimatorControllerData() { controller = null, avatarInfo = info, state = State.Wait };
	}

	/// <summary>
	/// プリロードデータを返却する
	/// </summary>
	/// <param name="controllerPath">プリロードデータ</param>
	/// <returns>プリロードしたRuntimeAnimatorController プリロードできなかった場合はnull</returns>
	internal static RuntimeAnimatorController GetPreloadedAnimatorController(string controllerPath)
	{
		PreloadAnimatorControllerData controllerData;
		if(dictAnimatorControllerCache.TryGetValue(controllerPath, out controllerData))
		{
			if(controllerData.state == State.Ready)
			{
				return controllerData.controller;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}
	#endregion
	#region AbilityEffect
	/// <summary>
	/// ユニット詳細, 偵察オーダー選択時に表示するスキルエフェクトのプリロード 実機では表示を省略している
	/// 中間Prefabを持ってくるだけなのでエフェクト以外の要素(弾やサウンド)はロードしない
	/// </summary>
	internal static void PreloadPCAbilityEffect(bool isRaid)
	{
		List<int> abilityList = new List<int>();

		// Abilities from every command slot of the current battle deck are collected first, then
		// the fixed ids below.
		BattleDeckData deck = GameManager.BattleDeckData;
		foreach(BattleDeckSlotData slot in deck.commandSlots)
		{
			foreach(BattleAbilityData deckAbility in slot.abilities)
			{
				abilityList.Add(deckAbility.abilityId);
			}
		}

		// 全属性の即時ボネエフェクト
		abilityList.Add(50101);
		abilityList.Add(50102);
		abilityList.Add(50103);
		abilityList.Add(50104);
		abilityList.Add(50105);
		abilityList.Add(50106);

		// Raids add three more ids unless graphics quality is Low.
		if(isRaid == true && SaveDataManager.settings.graphicsQuality != Language.Graphics.Low) {
			abilityList.Add(60001);
			abilityList.Add(60002);
			abilityList.Add(60003);
		}

		// 因数分解と同じ理論で重複を調べると早いが添え字に使用するだけの文字列のリストなのでfind使う
		if(dictEffectKeyCache.Count > 0) {
			// Every cached key starts out marked for removal; keys still needed are taken off in
			// the loop below, and Update drops the rest when idle.
			listRemoveEffectKeyCache = new List<string>(dictEffectKeyCache.Keys);
		}

		isFinihsed = false;

		CommonAbilityData ability;
		for(int i = 0; i < abilityList.Count; ++i) {
			// Ids missing from the database are skipped.
			ability = Database<AbilityDatabase, AbilityData>.Get(abilityList[i]);
			if(ability != null) {
				// Each ability has up to EFFECT_KEY_NUM keys; empty ones are skipped, and a key
				// shared by several abilities gets one entry.
				for(int j = 0; j < CommonAbilityData.EFFECT_KEY_NUM; ++j) {
					string effectKey = ability.GetEffectKey(j);
					if(!string.IsNullOrEmpty(effectKey)) {
						if(!dictEffectKeyCache.ContainsKey(effectKey)) {
							dictEffectKeyCache[effectKey] = new PreloadEffectKeyData() { effect = null, state = State.Wait };
						}
						listRemoveEffectKeyCache.Remove(effectKey);
					}
				}
			}
		}
	}

	/// <summary>
	/// プリロードデータを返却する
	/// </summary>
	/// <param name="effectKey">プリロードデータのキー</param>
	/// <returns>プリロードしたGameObject(Prefab) プリロードできなかった場合はnull</returns>
	internal static GameObject GetPreloadedEffectKey(string effectKey)
	{
		PreloadEffectKeyData effectKeyData;
		if(dictEffectKeyCache.TryGetValue(effectKey, out effectKeyData)) {
			if(effectKeyData.state == State.Ready) {
				return effectKeyData.effect;
			}
			else {
				return null;
			}
		}
		else {
			return null;
		}
	}
	#endregion
	#region FieldMap
	/// <summary>
	/// FieldMapの事前ロードを設定
	/// </summary>
	/// <typeparam name="T">FieldのIDを渡す 探索時に(int)IDを入れる あとstringで中継Mapの直接遷移を求められた場合のために(string)IDを入れる</typeparam>
	/// <param name="idnt">ロードしたいFieldのID</param>
	internal static void PreloadMap<T>(T idnt)
	{
		string key = string.Empty;
		string path = string.Empty;

		// An int id looks up the map key and prefab path in FieldMapDatabase; a string is itself
		// the key; any other type is ignored.
		if(idnt.GetType() == typeof(int))
		{ // 自然な流れではintが呼ばれるのが前提
			// T is unconstrained, so the value is cast through object.
			key = Database<FieldMapDatabase, FieldMapData>.Get((int)(object)idnt).key;
			path = FieldMapDatabase.GetModelPrefabPath((int)(object)idnt);
		}
		// 中継Mapが呼ばれたとき専用
		else if(idnt.GetType() == typeof(string))
		{ // 中継Mapからの直接指定時にstringが呼ばれる
			key = (string)(object)idnt;
			path = FieldMapDatabase.GetModelPrefabPath(key);
		}
		else
		{
			return;
		}

		// A key already present, in any state, is not queued again.
		if(dictMapCache.ContainsKey(key)) {
			return;
		}

		isFinihsed = false;

		dictMapCache[key] = new PreloadMapData() { model = null, resourcePath = path, state = State.Wait };
	}

	/// <summary>
	/// プリロードデータを返却する
	/// </summary>
	/// <param name="id">プリロードデータのキー</param>
	/// <returns>プリロードしたGameObject(Prefab) プリロードできなかった場合はnull</returns>
	internal static GameObject GetPreloadedMap(string id)
	{
		PreloadMapData mapData;
		if(dictMapCache.TryGetValue(id, out mapData)) {
			if(mapData.state == State.Ready) {
				return mapData.model;
			}
			else {
				return null;
			}
		}
		else {
			return null;
		}
	}
	#endregion
	/// <summary>
	/// プリロードの処理が終わるまでポーリング
	/// </summary>
	/// <returns>ポーリング用コルーチン</returns>
	internal static IEnumerator PollingPreload()
	{
		// Returns without yielding when nothing is pending; while it waits, isPolling makes
		// loaders skip their pause so the queue drains faster.
		if(!isFinihsed)
		{
			isPolling = true;
			while(!isFinihsed)
			{
				yield return null;
			}
			isPolling = false;
		}
	}

	/// <summary>
	/// プリロード内容の解放
	/// </summary>
	/// <returns>解放用コルーチン</returns>
	internal static IEnumerator ClearPreload()
	{
		// Waits for the running loader first, so its callback still finds its entry before the
		// tables are emptied.
		if(isLoading)
		{
			isPolling = true;
			while(isLoading)
			{
				yield return null;
			}
			isPolling = false;
		}

		dictAtlasCache.Clear();
		dictAnimatorControllerCache.Clear();
		dictEffectKeyCache.Clear();
		dictMapCache.Clear();

		listRemoveEffectKeyCache.Clear();
		listAnimatorControllerCancel.Clear();

		// Runs only when the singleton exists, since ClearStoredFriendAvatar walks its transform.
		if(SingletonMonoBehaviour<PreloadManager>.IsExistInstance)
		{
			ClearStoredFriendAvatar();
		}

		// A temporary avatar left from controller loading is destroyed too.
		if(tempAvatarController != null)
		{
			GameObject.Destroy(tempAvatarController.gameObject);
			tempAvatarController = null;
		}

		isPolling = false;
		// With nothing pending afterwards, PollingPreload returns at once.
		isFinihsed = true;
	}

	/// <summary>
	/// AvatarControllerを格納
	/// </summary>
	/// <param name="friendIndex">フレンド駐屯/データ持ち込み表示順</param>
	/// <param name="avatar">格納するAvatarController</param>
	internal static void StoreFriendAvatar(int friendIndex, AvatarController avatar)
	{
		string objName = string.Format(FRIEND_NAME_FORMAT, friendIndex);
		// Searches the manager's children by the formatted name.
		Transform target = SingletonMonoBehaviour<PreloadManager>.Instance.transform.FindChild(objName);
		if(target == null)
		{
			avatar.gameObject.name = objName;
			avatar.transform.parent = SingletonMonoBehaviour<PreloadManager>.Instance.transform;
		}
		else
		{
			// On a name clash the new avatar is left untouched: not renamed and not parented.
			Debug.LogWarning(objName + "が既に存在します");
		}
	}

	/// <summary>
	/// 格納したAvatarControllerを取得
	/// </summary>
	/// <param name="friendIndex">フレンド駐屯/データ持ち込み表示順</param>
	/// <returns>格納したAvatarController 格納されていない場合はnull</returns>
	internal static AvatarController RestoreFriendAvatar(int friendIndex)
	{
		string objName = string.Format(FRIEND_NAME_FORMAT, friendIndex);
		Transform target = SingletonMonoBehaviour<PreloadManager>.Instance.transform.FindChild(objName);
		if(target != null)
		{
			AvatarController avatar = target.GetComponent<AvatarController>();
			if(avatar != null)
			{
				// Detached and given an identity local transform; once detached it is no longer
				// found by name, so each stored avatar can be restored only once.
				avatar.transform.parent = null;
				avatar.transform.localPosition = Vector3.zero;
				avatar.transform.localRotation = Quaternion.identity;
				avatar.transform.localScale = Vector3.one;
				return avatar;
			}
		}
		return null;
	}

	/// <summary>
	/// フレンドキャラ用に格納したAvatarControllerをすべて破棄
	/// </summary>
	internal static void ClearStoredFriendAvatar()
	{
		// Destroys every AvatarController component under the manager's transform, whatever its
		// name.
		AvatarController[] avatarArray = SingletonMonoBehaviour<PreloadManager>.Instance.transform.GetComponentsInChildren<AvatarController>();
		foreach(AvatarController avatar in avatarArray)
		{
			if(avatar != null)
			{
				GameObject.Destroy(avatar.gameObject);
			}
		}
	}
	#region PrivateFunction
	/// <summary>
	/// プリロードの実行処理
	/// </summary>
	private void Update()
	{
		bool isClear = false;

		// Cancellations wait until no load runs, so a loader never loses its entry mid-load.
		if(!isLoading && listAnimatorControllerCancel.Count > 0)
		{
			foreach(string ancont in listAnimatorControllerCancel)
			{
				// キャンセルリストから削除を行う
				dictAnimatorControllerCache.Remove(ancont);
			}
			listAnimatorControllerCancel.Clear();
			isClear = true;
		}

		if(!isLoading && listRemoveEffectKeyCache.Count > 0)
		{
			foreach(string effect in listRemoveEffectKeyCache)
			{
				dictEffectKeyCache.Remove(effect);
			}
			listRemoveEffectKeyCache.Clear();
			isClear = true;
		}

		if(isClear)
		{
			// 使っていないキャラモーションを開放
			Resources.UnloadUnusedAssets();
			isClear = false;
		}

		if(!isLoading)
		{
			// The first Wait entry is started in the order controllers, maps, atlases, effects;
			// once one starts, isLoading blocks the later scans in this frame.
			foreach(System.Collections.Generic.KeyValuePair<string, PreloadAnimatorControllerData> pair in dictAnimatorControllerCache)
			{
				if(pair.Value.state == State.Wait)
				{
					pair.Value.state = State.Loading;
					isLoading = true;
					StartCoroutine(LoadAnimatorController(pair.Value.avatarInfo, pair.Key));
					break;
				}
			}
		}

		if(!isLoading)
		{
			foreach(System.Collections.Generic.KeyValuePair<string, PreloadMapData> pair in dictMapCache)
			{
				if(pair.Value.state == State.Wait)
				{
					pair.Value.state = State.Loading;
					isLoading = true;
					StartCoroutine(LoadMap(pair.Key, pair.Value.resourcePath));
					break;
				}
			}
		}

		if(!isLoading)
		{
			foreach(System.Collections.Generic.KeyValuePair<AtlasId, PreloadAtlasData> pair in dictAtlasCache)
			{
				if(pair.Value.state == State.Wait)
				{
					pair.Value.state = State.Loading;
					isLoading = true;
					StartCoroutine(LoadAtlas(pair.Key));
					break;
				}
			}
		}

		if(!isLoading)
		{
			foreach(System.Collections.Generic.KeyValuePair<string, PreloadEffectKeyData> pair in dictEffectKeyCache)
			{
				if(pair.Value.state == State.Wait)
				{
					pair.Value.state = State.Loading;
					isLoading = true;
					StartCoroutine(LoadAbilityEffect(pair.Key));
					break;
				}
			}
		}

		// Being idle here means no category had a Wait entry, so preloading is finished.
		if(!isFinihsed && !isLoading)
		{
			isFinihsed = true;
		}
	}

	/// <summary>
	/// Atlasのロード
	/// </summary>
	/// <param name="atlasId">プリロードするAtlasId</param>
	/// <returns>ロード用コルーチン</returns>
	private static IEnumerator LoadAtlas(AtlasId atlasId)
	{
		// Loads through AtlasManager and reads its cache; if no atlas comes back the entry stays
		// Loading, so GetPreloadedAtlas returns null and Update does not retry it.
		yield return SingletonMonoBehaviour<PreloadManager>.Instance.StartCoroutine(AtlasManager.Load(atlasId, SingletonMonoBehaviour<PreloadManager>.Instance, false));
		UIAtlas cache = AtlasManager.GetAtlas(atlasId);
		if(cache != null){ // プリロードはAtlasManagerのCacheを増やすだけ
			PreloadAtlasData atlasData;
			if(dictAtlasCache.TryGetValue(atlasId, out atlasData)) {
				atlasData.atlas = cache;
				atlasData.state = State.Ready;
			}
			else {
				// ロード中に取り除かれた場合
				atlasData.state = State.Error;
			}
		}

		// isLoading stays true through the pause, which keeps Update from starting the next load.
		if(!isPolling)
		{ // ポーリングしてないときだけ処理間隔を延長
			yield return new WaitForSeconds(PRELOAD_INTERVAL_SEC);
		}

		isLoading = false;
	}

	/// <summary>
	/// RuntimeAnimatorControllerのロード
	/// </summary>
	/// <param name="info">ロード対象の情報</param>
	/// <param name="storeKey">パス</param>
	/// <returns>ロード用コルーチン</returns>
	private static IEnumerator LoadAnimatorController(AvatarInformation info, string storeKey)
	{
		bool loadFinished = false;

		// キャラが読み込めててAnimatorControllerがなければロードは走る
		tempAvatarController = null;
		loadFinished = false;
		// The flag turns Create's callback into a wait loop; it is reset before the second loop so
		// that loop tracks SetController's callback.
		AvatarController.Create(info, (AvatarController obj) =>
		{
			tempAvatarController = obj;
			loadFinished = true;
		}, /*callImmediate=*/false);
		while(!loadFinished)
		{
			yield return null;
		}
		loadFinished = false;
		// The temporary avatar exists only to run SetController; the controller from its callback
		// is cached and the avatar destroyed afterwards.
		SingletonMonoBehaviour<PreloadManager>.Instance.StartCoroutine(tempAvatarController.SetController(AvatarControllerType.Mission, (RuntimeAnimatorController rac) =>
		{
			PreloadAnimatorControllerData controllerData;
			if(dictAnimatorControllerCache.TryGetValue(storeKey, out controllerData)) {
				controllerData.controller = rac;
				controllerData.state = State.Ready;
			}
			else {
				// ロード中に取り除かれた場合
				controllerData.state = State.Error;
			}
			loadFinished = true;
		}, /*immediateUnload=*/false));
		while(!loadFinished)
		{
			yield return null;
		}
		// キャラは破棄
		GameObject.Destroy(tempAvatarController.gameObject);
		tempAvatarController = null;

		if(!isPolling)
		{ // ポーリングしてないときだけ処理間隔を延長
			yield return new WaitForSeconds(PRELOAD_INTERVAL_SEC);
		}

		isLoading = false;
	}

	/// <summary>
	/// ユニット詳細, 偵察オーダー選択時に表示するスキルエフェクトのプリロード 実機では表示を省略している
	/// </summary>
	/// <param name="effectKey">プリロードデータのキー</param>
	/// <returns>ロード用コルーチン</returns>
	private static IEnumerator LoadAbilityEffect(string effectKey)
	{
		// Waits for the external prefab fetch, whose callback stores the prefab under the key.
		yield return SingletonMonoBehaviour<PreloadManager>.Instance.StartCoroutine(AbilityEffectDefinition.GetExternalEffectPrefab(effectKey, (GameObject res) =>
		{
			PreloadEffectKeyData effectData;
			if(dictEffectKeyCache.TryGetValue(effectKey, out effectData)) {
				effectData.effect = res;
				effectData.state = State.Ready;
			}
			else {
				effectData.state = State.Error;
			}
		}, /*immediateUnload=*/false));

		if(!isPolling)
		{ // ポーリングしてないときだけ処理間隔を延長
			yield return new WaitForSeconds(PRELOAD_INTERVAL_SEC);
		}

		isLoading = false;
	}

	/// <summary>
	/// フィールドマップのプリロード
	/// </summary>
	/// <param name="id">キーとしてフィールドのuuid</param>
	/// <param name="path">パス</param>
	/// <returns>ロード用コルーチン</returns>
	private static IEnumerator LoadMap(string id, string path)
	{
		bool isInternal = false;

		// For path a/b/c this gives editorPath a/b/c.prefab, packPath the directory part a/b, and
		// fileName c.
		string editorPath = path + ".prefab";
		string packPath = System.IO.Path.GetDirectoryName(path);
		string fileName = System.IO.Path.GetFileName(path);

		// Loaded from external resources without a modal, with unload set, while the callback
		// fills the entry.
		yield return SingletonMonoBehaviour<PreloadManager>.Instance.StartCoroutine(ExternalResourceManager.FunctionalLoadWithNoModal<GameObject>(path, editorPath, packPath, fileName, /*onCheck*/null, (GameObject _asset) =>
		{
			PreloadMapData mapData;
			if(dictMapCache.TryGetValue(id, out mapData)) {
				mapData.model = _asset;
				mapData.state = State.Ready;
			}
			else {
				mapData.state = State.Error;
			}
		}, isInternal, /*unload*/true));

		if(!isPolling)
		{ // ポーリングしてないときだけ処理間隔を延長
			yield return new WaitForSeconds(PRELOAD_INTERVAL_SEC);
		}

		isLoading = false;
	}
	#endregion
}
