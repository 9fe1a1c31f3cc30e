/*
 * Loads a battle map and its enemy prefabs, reads walls and spawn points from the map's LevelData,
 * and instantiates the boss, its followers and later reinforcement waves. The normal order is
 * LoadMap, then LoadEnemiesPrefab (or LoadRaidEnemyPrefab for a raid), then InitiateThisLevel (or
 * RaidInitiateThisLevel), which waits for a LevelData child, loads the navigation grid and spawns.
 * Spawn plans are built once by SetupSpawnEnemies and then reused. ReinforceSpawnEnemies plays one
 * planned wave per call until IsReinforceEnd. enemyInstances and enemyInstancesNumber are shared
 * by every spawn path, and drop items set through SetDropItemData are spread over the planned
 * spawns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RAIN.Path;    // Navimesh Integration

public class MissionObjective : MonoBehaviour
{
	// 目標の種類 (レイドは戦闘1つ: その戦闘中の進行は 1, 勝敗の判定が missionProgress - 1 番目の目標を見る)
	internal enum TYPE
	{
		Battle = 1,
	}

	public int mapId;						// マップID

	public int enemyLeaderId;				// ボスid
    internal string enemyLeaderPrefabName;  // プレハブ群
    internal string enemyLeaderPrefabName2; // プレハブ群の種類が2個あるやつ専用

	internal int raidEnemyDatabaseId;			// レイド時の敵のID

	internal BattleEnemyData enemyLeaderData;	//敵ボスの群

	private GameObject enemyLeader;				// 敵ボスのプレハブ

	public int[] otherEnemyIds;					// 取り巻きのid達
	internal BattleEnemyData[] otherEnemyDatas;	// 取り巻き君たちの群

	private GameObject[] otherEnemies;	//  the other enemies prefabs

	// spawnpoints & north/south/east/west walls for pathing
    internal Transform playerInitPoint;		// 主人エリアの初期スポーン位置
	internal Transform leaderSpawnPoint;	// ボスエリアのスポーン位置
	internal Transform[] otherSpawnPoints;	// 取り巻き共のスポーン位置達
	internal Transform entrance;			// 入口
	internal Transform northEnd;			// 北端
	internal Transform southEnd;			// 南端
	internal Transform eastEnd;				// 東端
	internal Transform westEnd;				// 西端
	internal Transform[] reinforcementPoints; // 取り巻きスポーン時の追加の人が出てくる位置群

	/// <summary>
	/// Next free slot in enemyInstances; SpawnEnemies resets it to 0 and each AddEnemy call raises
	/// it by one, so reinforcements are placed after the initial spawns.
	/// </summary>
	internal int enemyInstancesNumber;	// 生成済みの敵の数

	[SerializeField]
	internal bool reinforcementsOn;		// 取り巻き追加のオンオフスイッチ
	[SerializeField]
	internal int reinforcements;		// 補給一回に出現する敵の数

	[SerializeField]
	internal int repopNum;              // 敵が補給される回数

	[SerializeField]
	internal int reinforcementsNumber;  // 実行済みの補給回数

	[SerializeField]
	internal int reinforcementsCondition;           // このボスエリアに入ってから追加のスポーンまでたつ時間

	[SerializeField]
	internal string navFileName;        // このエリアで使用するナビゲーションの経路ファイル

	[SerializeField]
	internal string cameraEffectName;   // about camera effect

	internal string cameraEffectPath;   // about camera effect
    /// <summary>
    /// Set to true only at the end of InitiateThisLevel or RaidInitiateThisLevel, after the enemies
    /// are activated.
    /// </summary>
    internal bool everythingIsLoaded = false;
    /// <summary>
    /// Guards both prefab loaders, so a second call loads nothing and keeps the prefabs from the
    /// first call.
    /// </summary>
    internal bool isEnemiesPrefabLoaded = false;


	/// <summary>
	/// Starts with 32 slots, and AddEnemy grows it by one when it is full. A slot that is already
	/// filled is reused by moving its object instead of instantiating a new one.
	/// </summary>
	internal GameObject[] enemyInstances = new GameObject[32];

	public string bgm = string.Empty;

	//Spawn情報系
	private SpawnEnemyData [] initSpawnEnemyDatas;
	/// <summary>
	/// Indexed as [wave, slot]. A slot stays null when no enemy is allowed to repop, and AddEnemy
	/// skips null entries.
	/// </summary>
	private SpawnEnemyData [,] reinforceSpawnEnemyDatas;

	private List<BattleDropItemData> dropItemDataList = new List<BattleDropItemData>(); // 取り巻き君たちのドロップアイテムモリモリ List

	internal class SpawnEnemyData
	{
		internal int enemyId			= GlobalDefinition.OUT_OF_RANGE; // 敵送還の際の敵の種類のID番号
		internal GameObject prefab; // 敵スポーン時の敵のプレハブ
		/// <summary>
		/// 1 selects leaderSpawnPoint and n of 2 or more selects otherSpawnPoints[n-2].
		/// Reinforcements ignore this value and use a random reinforcement point instead.
		/// </summary>
		internal int popPoint;      // 敵スポーン時の位置
		internal bool isLeader;     // ボスかどうかのスイッチ
		internal List<int> dropItemIdList = new List<int>(); // 敵毎のアイテムドロップ list

		internal SpawnEnemyData(int enemyId, GameObject prefab, int popPoint, bool isLeader)
		{
			this.enemyId = enemyId;
			this.prefab = prefab;
			this.popPoint = popPoint;
			this.isLeader = isLeader;
		}
	}

	private void Awake()
    {
    }
	/// <summary>
	/// Drops the references to prefabs held in fields and in the spawn plans. Entries of
	/// initSpawnEnemyDatas are not null-checked because GetSpawnEnemiesByIndex never returns null
	/// for the indices it is given there.
	/// </summary>
	private void OnDestroy()
    {
        enemyLeader = null;
        if (otherEnemies != null)
        {
            for (int i = 0; i < otherEnemies.Length; i++)
            {
                otherEnemies[i] = null;
            }
        }
        if (initSpawnEnemyDatas != null)
        {
            for (int i = 0; i < initSpawnEnemyDatas.Length; i++)
            {
                initSpawnEnemyDatas[i].prefab = null;
            }
        }
        if (reinforceSpawnEnemyDatas != null)
        {
            for (int x = 0; x < reinforceSpawnEnemyDatas.GetLength(0); x++)
            {
                for (int y = 0; y < reinforceSpawnEnemyDatas.GetLength(1); y++)
                {
                    if (reinforceSpawnEnemyDatas[x, y] != null)
                    {
                        reinforceSpawnEnemyDatas[x, y].prefab = null;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Polls once per frame until MapManager's completion callback sets the flag.
    /// </summary>
    internal IEnumerator LoadMap()
	{
		#region CHECK_MAPID
		if (!Database<FieldMapDatabase, FieldMapData>.ContainsId(mapId))
		{
			Debug.LogError("MapId Invalid :: " + mapId);
			// An id unknown to FieldMapDatabase is logged and replaced by a fixed map id, so
			// loading still goes ahead.
			mapId = 20001;
		}
		#endregion

		bool isMapLoading = false;

		MapManager.Load(mapId, this.gameObject, () => isMapLoading = true);
		this.gameObject.SetActive(true);

		while (!isMapLoading)
		{
			yield return null;
		}

		yield return true;
	}

    // レイド時のボスのプレハブを読み込む
    internal IEnumerator LoadRaidEnemyPrefab()
    {
        if (isEnemiesPrefabLoaded == false)
        {
            this.gameObject.SetActive(true);

            // Raid的にはこっちが呼ばれる
            this.otherEnemies = new GameObject[0]; // otherEnemyDatas[]は必要ない

            // The raid model path is built from the two prefab names rather than from an enemy id.
            var path = RaidEnemyDatabase.GetModelPrefabPath(this.enemyLeaderPrefabName, this.enemyLeaderPrefabName2);

            GameObject enemyPrefab = null;
            bool isCancel = false;
            yield return StartCoroutine(ExternalResourceManager.FunctionalLoadForGameObject(path,
                                                                (prefab) => enemyPrefab = prefab, isCancel));
            // On failure, one retry is made with a fixed default model path; the result of that
            // retry is used as is.
            if (enemyPrefab == null) // もしボスプレハブが読み込めなかったら
            {
                Debug.LogError("Levels[0] Enemy Prefab is Null :: " + path);
                var defaultPath = "System/CharacterModels/Enemies/m_bhei_sg1/m_bhei_sg1";

                yield return StartCoroutine(ExternalResourceManager.FunctionalLoadForGameObject(defaultPath,
                                                                    (prefab) => enemyPrefab = prefab, isCancel));
            }
            this.enemyLeader = enemyPrefab;
            
            this.isEnemiesPrefabLoaded = true;
        }
        yield return true;
    }

    // RaidではCall されない
    internal IEnumerator LoadEnemiesPrefab()
	{
        // Loads the boss at i == 0 and followers at i >= 1 into otherEnemies[i-1], caching prefabs
        // by path so repeated models load once. For example, boss A with followers [B, A] gives
        // paths pA, pB, pA, and the third step is a cache hit. otherEnemyDatas and enemyLeaderData
        // must be set before this runs.
        if (isEnemiesPrefabLoaded == false)
        {
            this.gameObject.SetActive(true);

            this.otherEnemies = new GameObject[this.otherEnemyDatas.Length];
            
            int enemyDatNum = this.otherEnemyDatas.Length + 1; // 取り巻きの数 + ボス
            Dictionary<string, GameObject> prefabCach = new Dictionary<string, GameObject>();

            for (int i = 0; i < enemyDatNum; i++)
            {
                int tempEnemyId = GlobalDefinition.OUT_OF_RANGE;
                
                if (i == 0)
                {
                    tempEnemyId = this.enemyLeaderData.id; // ボスの ID
                }
                else
                {
                    tempEnemyId = this.otherEnemyDatas[i - 1].id; // 取り巻きの ID
                }

                if (!Database<EnemyDatabase, EnemyData>.ContainsId(tempEnemyId))
                {
                    Debug.LogError("Levels[" + i + "] EnemyId Invalid :: " + tempEnemyId);
                    // Unknown enemy ids are logged and replaced by enemy id 1.
                    tempEnemyId = 1;
                }

                var path = EnemyDatabase.GetModelPrefabPath(tempEnemyId);
                // The cache is empty when i is 0, so a hit only happens for followers and i-1 is
                // never negative here.
                if (prefabCach.ContainsKey(path))
                {
                    this.otherEnemies[i - 1] = prefabCach[path];
                    continue;
                }

                GameObject enemyPrefab = null;
                bool isCancel = false;
                yield return StartCoroutine(ExternalResourceManager.FunctionalLoadForGameObject(path,
                                                                    (prefab) => enemyPrefab = prefab, isCancel));
                if (enemyPrefab == null)
                {
                    Debug.LogError("Levels[" + i + "] Enemy Prefab is Null :: " + path);
                    var defaultPath = "System/CharacterModels/Enemies/m_bhei_sg1/m_bhei_sg1";

                    yield return StartCoroutine(ExternalResourceManager.FunctionalLoadForGameObject(defaultPath,
                                                                        (prefab) => enemyPrefab = prefab, isCancel));
                }

                // The cache key is the requested path even when the default model was loaded, so
                // later enemies with the same path reuse the fallback.
                prefabCach.Add(path, enemyPrefab);
                if (i == 0)
                {
                    this.enemyLeader = enemyPrefab;
                }
                else
                {
                    this.otherEnemies[i - 1] = enemyPrefab;
                }
            }
            this.isEnemiesPrefabLoaded = true;
        }
        yield return true;
	}

	private void Start()
	{
	}

   

	private void Update()
	{

	}

	private void OnEnable()
	{
	}

	/*** SetEnemyData ****/  
	private IEnumerator SetEnemyData()//使われていない。
	{
		yield return true;
	}

    // Battle Start時にここに入ってくる。
	internal IEnumerator CheckTheMapLoaded()
	{
        while (!IsLevelDataLoaded())
        {
            yield return null;
        }

        yield return true;
	}

    internal bool IsLevelDataLoaded()
    {
        var isLevelDataLoaded = false;
        var thisLevel = GetComponentInChildren<LevelData>(); // マップの作りこまれたMapObjectを見つける
        if (thisLevel != null)
        {
            isLevelDataLoaded = true;
        }
        return isLevelDataLoaded;
    }


	/// <summary>
	/// Raid setup uses the first LevelData found. Unlike InitiateThisLevel, it does not fill
	/// otherSpawnPoints or reinforcementPoints, because only the boss is spawned.
	/// </summary>
	internal IEnumerator RaidInitiateThisLevel()
	{
		yield return StartCoroutine(CheckTheMapLoaded());

		//　MissionController.csにMissionObjectiveがactiveになった後になってから
		//　　将来的にはMissionController.csに持たせるようにしてもらいたい。
		// Mission objective did not play anymore so setup the level now for the mission
		LevelData thisLevel = GetComponentInChildren<LevelData>();

		northEnd = thisLevel.northWall;
		southEnd = thisLevel.southWall;
		eastEnd    = thisLevel.eastWall;
		westEnd    = thisLevel.westWall;
		entrance   = thisLevel.combatZoneEntrance;

		// The position where the player start this mission is determined by the difficulty setting.
		if (thisLevel.playerInitPoint != null)
		{
			// When the level has no player start point, the previous playerInitPoint is kept.
			playerInitPoint = thisLevel.playerInitPoint.transform;
		}

		// SpawnRaidEnemies instantiates the boss at this point, so it must be set before that
		// call.
		leaderSpawnPoint = thisLevel.leaderSpawnPoint.transform;

		navFileName = thisLevel.navFileName;
		// The navigation graph is loaded before any enemy is spawned, so the enemies can path on
		// it.
		RAINPathManager.LoadNavigationGridGraphFromFile(navFileName);// navigationを読み込む

		// 敵をスポーンさせる
		yield return StartCoroutine(SpawnRaidEnemies());

		// spawn the enemies
		for (int i = 0; i < enemyInstances.Length; i++)
		{
			// SpawnRaidEnemies deactivates every instance, and this loop turns them back on once
			// setup is done.
			if (enemyInstances[i] != null)
			{
				enemyInstances[i].SetActive(true);
			}
		}

		everythingIsLoaded = true;

		yield return true;
	}


	/// <summary>
	/// waveIndex is a position in the LevelData list sorted by each level's waveIndex field, not
	/// the field value itself. For example, levels with field values 0, 2 and 5 give waveIndex 1
	/// the level whose field is 2.
	/// </summary>
	internal IEnumerator InitiateThisLevel(int waveIndex)
	{
        MissionController.debugWatch.checkTime("_______InitiateThisLevel S");

        int i;
        
		yield return StartCoroutine(CheckTheMapLoaded());

		//　MissionController.csにMissionObjectiveがactiveになった後になってから
		//　　将来的にはMissionController.csに持たせるようにしてもらいたい。
		// Mission objective did not play anymore so setup the level now for the mission
		LevelData[] thisLevelArray = transform.GetComponentsInChildren<LevelData>();

		var thisLevelList = new List<LevelData>();

		for (int index = 0; index < thisLevelArray.Length; index++)
		{
			thisLevelList.Add(thisLevelArray[index]);
		}

		thisLevelList.Sort((LevelData data1, LevelData data2) => {
			// Subtraction gives an ascending order by waveIndex.
			return data1.waveIndex - data2.waveIndex;
		});

		LevelData thisLevel = thisLevelList[waveIndex];

		northEnd   		= thisLevel.northWall;
		southEnd    	= thisLevel.southWall;
		eastEnd    		= thisLevel.eastWall;
		westEnd    		= thisLevel.westWall;
		entrance   		= thisLevel.combatZoneEntrance;
		
		// The position where the player start this mission is determined by the difficulty setting.
		if (thisLevel.playerInitPoint != null)
		{
			playerInitPoint = thisLevel.playerInitPoint.transform;
		}

		leaderSpawnPoint = thisLevel.leaderSpawnPoint.transform;

		navFileName = thisLevel.navFileName;
		RAINPathManager.LoadNavigationGridGraphFromFile(navFileName);// navigationを読み込む
		
		// Assign otherSpawnPoints
		int spawnLength = thisLevel.spawnPoints.Length;
		// Spawn points are copied in the same order, so pop_point n maps to spawnPoints[n-2]
		// through GetSpawnPoint.
		this.otherSpawnPoints = new Transform[spawnLength];
		for (i = 0; i < spawnLength; i++)
		{
			this.otherSpawnPoints[i] = thisLevel.spawnPoints[i].transform;
		}

		// Assign reinforcementPoints
		int reinforcementLength = thisLevel.reinforcementPoints.Length;
		// GetReinforcePoint picks from this array at random for every reinforcement.
		this.reinforcementPoints = new Transform[reinforcementLength];
		for (i = 0; i < reinforcementLength; i++)
		{
			this.reinforcementPoints[i] = thisLevel.reinforcementPoints[i].transform;
		}

        MissionController.debugWatch.checkTime("_______InitiateThisLevel A");

		// wait for current frame until other preload events have finished before continuing.  Note that this
		// is important when the battle start happens almost immediately after the main level loads
		yield return null;
		
		// 敵をスポーンさせる
		SpawnEnemies();
        MissionController.debugWatch.checkTime("_______SpawnEnemies E");

        // spawn the enemies
		for (int ii = 0; ii < enemyInstances.Length; ii++)
		{
			if (enemyInstances[ii] != null)
			{
				// SpawnEnemies leaves all instances inactive, so they appear together here once
				// the level data is in place.
				enemyInstances[ii].SetActive(true);
			}
		}

		everythingIsLoaded = true;
        MissionController.debugWatch.checkTime("_______InitiateThisLevel E");

		yield return true;
	}


	/// <summary>
	/// 1 returns the boss point and n &gt;= 2 returns otherSpawnPoints[n-2], so n must be at most
	/// otherSpawnPoints.Length + 1. For example, pop_point 3 gives otherSpawnPoints[1]. Values of 0
	/// or less, or a null array, return null, and AddEnemy then spawns at the world origin.
	/// </summary>
	private Transform GetSpawnPoint(int point)
	{
		if (point > 0)
		{
			if (point == 1)//ボス
            {
				return this.leaderSpawnPoint;
			}
			else if (this.otherSpawnPoints != null)
			{
				int index = point - 2;
				return this.otherSpawnPoints[index];
			}
		}

		return null;
	}

	// 追加の敵はランダムな場所で出現する
	private Transform GetReinforcePoint()
	{
		if (this.reinforcementPoints != null)
		{
			int length = this.reinforcementPoints.Length;

			if (length > 0)
			{
				// The integer overload of Random.Range excludes its maximum, so every
				// reinforcement point has an equal chance.
				int index = UnityEngine.Random.Range(0, length);

				return this.reinforcementPoints[index];
			}
		}
		return null;
	}

	// SpawnPointだけtransformに変換される
	private Transform GetPopTransform(int popPoint, bool isReinforce)
	{
		// The spawn point lookup always runs, but its result is replaced for reinforcements.
		Transform popTransform = this.GetSpawnPoint(popPoint); // 初期値のポップ位置
		if (isReinforce) // 追加の敵はランダムな場所で出現する
        {
			popTransform = this.GetReinforcePoint();
		}
		return popTransform;
	}

	internal void SetupDebugData()
	{
		// Builds the boss entry and one follower entry per inspector id; with no follower ids,
		// reinforcements are switched off.
		this.enemyLeaderData = new BattleEnemyData(
			this.enemyLeaderId, 1, Bool.False);							// 敵idをenemyLeaderDataに代入

		if (this.otherEnemyIds.Length == 0)
		{
			this.reinforcementsOn = false;
		}

		this.otherEnemyDatas = new BattleEnemyData[this.otherEnemyIds.Length];

		for (int index = 0; index < this.otherEnemyIds.Length; index++)
		{
			this.otherEnemyDatas[index] = new BattleEnemyData(
				this.otherEnemyIds[index], index + 2, Bool.True);	// 敵id, otherEnemyDats[x]に代入
		}
	}


	/// <summary>
	/// Uses the same scheme as the spawn plans: 0 is the boss and i &gt;= 1 is
	/// otherEnemyDatas[i-1]. A negative index returns null.
	/// </summary>
	internal BattleEnemyData GetBattleEnemyDataByIndex(int index)
	{
		if (index >= 0)
		{
			if (index == 0)
			{
				return this.enemyLeaderData;
			}
			else
			{
				int battleEnemyDataIndex = index - 1;

				return this.otherEnemyDatas[battleEnemyDataIndex];
			}
		}

		return null;
	}


	// レイドのボスをスポーンさせる
    internal IEnumerator SpawnRaidEnemies()
    {
        // Leaderを今出す
        GameObject enemy = Instantiate(this.enemyLeader, this.leaderSpawnPoint.position,
                          this.leaderSpawnPoint.rotation) as GameObject;

        // Spawned enemies are parented under MissionController's parent, not under this object.
        enemy.transform.parent = MissionController.Instance.gameObject.transform.parent;

        // Only slot 0 is filled and enemyInstancesNumber is not changed, so a raid holds the boss
        // alone.
        this.enemyInstances[0] = enemy;

        EnemyCommonData enemyCommonData = enemy.GetComponent<EnemyCommonData>();

        if(enemyCommonData != null)
        {
            enemyCommonData.InitializeData(Database<RaidEnemyDatabase, RaidEnemyData>.Get(this.raidEnemyDatabaseId));
            enemyCommonData.isLeader = true;
            // Drop items are given to the raid boss only when the start data marks this as a
            // mission raid.
            if (MissionController.Instance.missionStartRecieveData != null && MissionController.Instance.missionStartRecieveData.raidExtraData != null && MissionController.Instance.missionStartRecieveData.raidExtraData.missionRaid)
            {
                for (int i = 0; i < this.dropItemDataList.Count; i++)
                {
                    enemyCommonData.dropItemIdList.Add(this.dropItemDataList[i].item_id);
                }
            }
        }

        // 使用しない敵オブジェクトはいったん開放！
        for (int index = 0; index < this.enemyInstances.Length; index++)
        {
            // Every instance is deactivated here, so the boss stays hidden until
            // RaidInitiateThisLevel activates it.
            if (this.enemyInstances[index] != null)
            {
                this.enemyInstances[index].SetActive(false);
            }
        }
		
        yield return true;
    }

	//SpawnEnemiesの基盤となるSpawnEnemyDataの生成
	private void SetupSpawnEnemies()
	{
		// Returns early once either plan exists, so the random picks and drop assignment are made
		// once and reused by later SpawnEnemies calls.
		if (initSpawnEnemyDatas != null || reinforceSpawnEnemyDatas != null)
		{
			return;
		}

        MissionController.debugWatch.checkTime("_______SetupSpawnEnemies S");
		int enemyDatNum = this.otherEnemyDatas.Length + 1;

		//初期Spawnの処理
		this.initSpawnEnemyDatas = new SpawnEnemyData[enemyDatNum];
		for (int i = 0; i < enemyDatNum; i++)
		{
			this.initSpawnEnemyDatas[i] = this.GetSpawnEnemiesByIndex(i);
			Debug.Log("InitSpawnEnemyData[" + i + "]::EnemyId = " + this.initSpawnEnemyDatas[i].enemyId);
		}

		//追加Spawnの処理
		this.reinforceSpawnEnemyDatas = new SpawnEnemyData[repopNum, this.reinforcements];
		for (int i = 0; i < repopNum; i++)
		{
			List<int> repopEnemyDataIndexList = new List<int>();
			// otherEnemies.Length equals otherEnemyDatas.Length after LoadEnemiesPrefab, so j
			// covers the boss and every follower. The list comes out the same for every wave.
			for (int j = 0; j < this.otherEnemies.Length + 1; j++)
			{
				BattleEnemyData battleEnemyData = GetBattleEnemyDataByIndex(j);
				if(battleEnemyData.repop_flag == Bool.True)
                {
					repopEnemyDataIndexList.Add(j);
				}
			}

			if (repopEnemyDataIndexList.Count > 0)
			{
				for (int j = 0; j < this.reinforcements; j++)
				{
					//繰り返しの回数指定分のload
					int repopEnemyDataIndex = UnityEngine.Random.Range(0, repopEnemyDataIndexList.Count);
					this.reinforceSpawnEnemyDatas[i, j] = GetSpawnEnemiesByIndex(repopEnemyDataIndexList[repopEnemyDataIndex]);
					Debug.Log("ReinforceSpawnEnemyData[" + i + "][" + j + "]::EnemyId = " + this.reinforceSpawnEnemyDatas[i, j].enemyId);
				}
			}
			else
			{
				Debug.LogWarning("MissionObjective.SetupReinforceEnemies()::Can't Reinforce. missionEnemyPopusData repop_flag is all false.");
			}
		}

		//ドロップ情報の格納
		List<SpawnEnemyData> allSpawnEnemyDataList = new List<SpawnEnemyData>();
		for (int i = 0; i < this.initSpawnEnemyDatas.Length; i++)
		{
			if (this.initSpawnEnemyDatas[i] != null)
			{
				int enemyId = this.initSpawnEnemyDatas[i].enemyId;
				if (enemyId != GlobalDefinition.OUT_OF_RANGE)
				{
					allSpawnEnemyDataList.Add(this.initSpawnEnemyDatas[i]);
				}
			}
		}
		for (int i = 0; i < this.reinforceSpawnEnemyDatas.GetLength(0); i++)
		{
			for (int j = 0; j < this.reinforceSpawnEnemyDatas.GetLength(1); j++)
			{
				if (this.reinforceSpawnEnemyDatas[i, j] != null)
				{
					int enemyId = this.reinforceSpawnEnemyDatas[i, j].enemyId;
					if (enemyId != GlobalDefinition.OUT_OF_RANGE)
					{
						allSpawnEnemyDataList.Add(this.reinforceSpawnEnemyDatas[i, j]);
					}
				}
			}
		}

		for (int dropItemIndex = 0; dropItemIndex < this.dropItemDataList.Count; dropItemIndex++)
		{
			bool isDone = false;
			bool isDropItemHit = true;
			int loopCount = 0;
			// Items are handed out in rounds: in round k, the first matching spawn holding no more
			// than k items receives it. For example, with two matching spawns S1 and S2 and three
			// items, S1 gets items 1 and 3 and S2 gets item 2.
			while(!isDone)
            {
				foreach (SpawnEnemyData spawnEnemyData in allSpawnEnemyDataList)
				{
					if (spawnEnemyData.enemyId == this.dropItemDataList[dropItemIndex].mob_id)
					{
						if (spawnEnemyData.dropItemIdList.Count <= loopCount)
						{
							spawnEnemyData.dropItemIdList.Add(this.dropItemDataList[dropItemIndex].item_id);
							isDone = true;
							break;
						}
						else
						{
							isDropItemHit = false;
						}
					}
				}
				loopCount++;
				// If no planned spawn has the item's mob_id, the round leaves isDropItemHit true,
				// so the warning is logged and no spawn receives the item.
				if (isDropItemHit)
				{
					Debug.LogWarning("MissionObjective.SetupDropItemData()::No Hit Drop Enemy. item_id = " + this.dropItemDataList[dropItemIndex].item_id + "  mob_id = " + this.dropItemDataList[dropItemIndex].mob_id);
					break;
				}
			}
		}
        MissionController.debugWatch.checkTime("_______SetupSpawnEnemies E");
    }

	// EnemyのスポーンInfoを作る func
	private SpawnEnemyData GetSpawnEnemiesByIndex(int index)
	{
		SpawnEnemyData spawnEnemyData = null;
		if (index >= 0)
		{
			if (index == 0)
			{
				spawnEnemyData = new SpawnEnemyData(this.enemyLeaderData.id, this.enemyLeader, this.enemyLeaderData.pop_point, true);
			}
			else
			{
				int battleEnemyDataIndex = index - 1;
				spawnEnemyData = new SpawnEnemyData(this.otherEnemyDatas[battleEnemyDataIndex].id, this.otherEnemies[battleEnemyDataIndex], this.otherEnemyDatas[battleEnemyDataIndex].pop_point, false);
			}
		}
		return spawnEnemyData;
	}

	// 取り巻きと敵のスポーン
	internal void SpawnEnemies()
	{
		this.gameObject.SetActive(true);
		this.enemyInstancesNumber = 0;
		// Resetting both counters makes a repeat call reuse the existing instances in order and
		// restarts the wave sequence.
		this.reinforcementsNumber = 0;
		// Cleared here, then set again by AddEnemy if any planned enemy is rare.
		MissionController.Instance.isNpcDialogueRareEnemyPop = false;

		SetupSpawnEnemies();
		// 取り巻きの初期Spawnループ
		for (int index = 0; index < this.initSpawnEnemyDatas.Length; index++)
		{
			this.AddEnemy(this.initSpawnEnemyDatas[index], false);
		}
        MissionController.debugWatch.checkTime("_______AddEnemy E");

        // 最初にリストに取り出した敵を一回オフにしておく。
        for (int index = 0; index < this.enemyInstances.Length; index++)
		{
			if (this.enemyInstances[index] != null)
			{
				// Initial enemies stay inactive until InitiateThisLevel activates them after
				// spawning.
				this.enemyInstances[index].SetActive(false);
			}
		}
	}
	
	//SpawnEnemies()と違ってこれは一回のみではあるが、複数回出ることも可能
	internal IEnumerator ReinforceSpawnEnemies()
	{
		// Plays row reinforcementsNumber, then moves to the next row; after the last row, the call
		// does nothing. SetupSpawnEnemies must already have run, because the array is read without
		// a null check.
		if (reinforcementsNumber < reinforceSpawnEnemyDatas.GetLength(0))
		{
			for (int i = 0; i < reinforceSpawnEnemyDatas.GetLength(1); i++)
			{
				this.AddEnemy(this.reinforceSpawnEnemyDatas[reinforcementsNumber, i], true);
			}

			reinforcementsNumber++;
		}

		yield return true;
	}

	internal bool IsReinforceEnd()
	{
		// Becomes true once every planned wave has been played, since repopNum is the row count of
		// the plan.
		return (reinforcementsNumber >= repopNum) ? true : false;
	}

	/// <summary>
	/// Null plan entries are skipped. Spawning any enemy whose database rarity is True raises
	/// MissionController's rare-enemy flag.
	/// </summary>
	internal void AddEnemy(SpawnEnemyData spawnEnemyData, bool isReinforce)
	{
		if (spawnEnemyData != null)
		{
			Transform popTransform = this.GetPopTransform(spawnEnemyData.popPoint, isReinforce);
			AddEnemy(spawnEnemyData.enemyId, spawnEnemyData.prefab, popTransform, spawnEnemyData.isLeader, spawnEnemyData.dropItemIdList);
			if (Database<EnemyDatabase, EnemyData>.ContainsId(spawnEnemyData.enemyId))
			{
				if (Database<EnemyDatabase, EnemyData>.Get(spawnEnemyData.enemyId).rarity == Bool.True)
				{
					MissionController.Instance.isNpcDialogueRareEnemyPop = true;
				}
			}
		}
	}

	private void AddEnemy(int enemyId, GameObject prefab, Transform popTransform, bool isLeader, List<int> dropItemIdList)
	{
		Vector3 spawnPosition = Vector3.zero;
		Quaternion spawnRotation = Quaternion.identity;

		if (popTransform != null)
		{
			spawnPosition = popTransform.position;
			spawnRotation = popTransform.rotation;
		}

		if (this.enemyInstancesNumber >= this.enemyInstances.Length)
		{
			// Grows the array by one slot, which is enough for this spawn.
			System.Array.Resize(ref this.enemyInstances, this.enemyInstancesNumber + 1);
		}

		// An empty slot gets a new instance. A filled slot, left from an earlier SpawnEnemies
		// call, is only moved, and its data and drop list are not reinitialised.
		if (this.enemyInstances[this.enemyInstancesNumber] == null)//enemyInstancesに余裕がある場合は新しい敵を生成。
		{
			GameObject enemy;

            Transform parentObj = MissionController.Instance.gameObject.transform.parent;
            enemy = Instantiate(prefab, spawnPosition, spawnRotation) as GameObject;
            enemy.transform.parent = parentObj;

			this.enemyInstances[this.enemyInstancesNumber] = enemy;
			this.enemyInstancesNumber++;

			EnemyCommonData enemyCommonData = enemy.GetComponent<EnemyCommonData>();

			if (enemyCommonData != null)
			{
				if (Database<EnemyDatabase, EnemyData>.ContainsId(enemyId))
				{
					enemyCommonData.InitializeData(Database<EnemyDatabase, EnemyData>.Get(enemyId));
				}

				enemyCommonData.isLeader = isLeader;
				// The list is assigned by reference, so the enemy and its spawn plan share the
				// same list.
				enemyCommonData.dropItemIdList = dropItemIdList;
			}
		}
		else//生成済みの敵を使い回し
		{
			this.enemyInstances[this.enemyInstancesNumber].transform.position = spawnPosition;
			this.enemyInstances[this.enemyInstancesNumber].transform.rotation = spawnRotation;

			this.enemyInstancesNumber++;
		}
	}

	/// <summary>
	/// Must be called before SetupSpawnEnemies first runs for the items to reach the spawn plans;
	/// SpawnRaidEnemies reads the list when it runs.
	/// </summary>
	internal void SetDropItemData(List<BattleDropItemData> battleDropItemDataList)
	{
		this.dropItemDataList = battleDropItemDataList;
	}

	internal void PlayBgm()
	{
		// An empty bgm name plays nothing.
		if (this.bgm != string.Empty)
		{
			SoundUtility.PlayBGM(this.bgm, false);
		}
	}
}
