using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GUIでバトルロードの作業詳細を表示させる
/// </summary>
internal class DebugBattleLoading : MonoBehaviour
{
	internal enum TimeWatchType
	{
		[Name("None")]
		None = -1,
		
		[Name("Total Load")]
		Total,
		
		[Name("Mission Start API")]
		MissionStartAPI,
		
		[Name("CommonUI Load")]
		CommonUI,
		
		[Name("MissionUI Load")]
		MissionUI,
		
		[Name("RaidMissionUI Load")]
		RaidMissionUI,
		
		[Name("MissionController Total Load")]
		MissionControllerTotal,
		
		[Name("MissionObjective Load")]
		MissionObjective,
		
		[Name("RaidObjective Load")]
		RaidObjective,
		
		[Name("FirstWave Load")]
		FirstWave,
		
		[Name("Map Load")]
		Objective_Map,
		
		[Name("EnemyPrefab Load")]
		Objective_EnemyPrefab,
		
		[Name("Initiate Wave")]
		Objective_InitiateWave,
		
		[Name("AbilityEffect Load")]
		Objective_AbilityEffect,
		
		[Name("Character Load")]
		Character,
		
		Max,
	}
	
	[SerializeField]
	private GUISkin				 skin;
	private GUIStyle			 style;
	
	private float createTime;
	private static readonly bool IsEnable = false;
	
	private static DebugBattleLoading			instance = null;
	internal static DebugBattleLoading			Instance
	{
		get
		{
			if (instance == null)
			{
				Create();
			}
			return instance;
		}	
	}
	internal static DebugBattleLoading Create()
	{
#if SHIPPING
		return null;
#else
		if (instance == null && IsEnable && GlobalDefinition.IsDebug)
		{
			GameObject prefab = Resources.Load("Mission/DebugAndPlaytest/DebugBattleLoading") as GameObject;
			GameObject go	  = Utility.Instantiate(SingletonMonoBehaviour<ResidentRoot>.Instance.gameObject, prefab);
			instance		  = go.GetComponent<DebugBattleLoading>();
		}
		return instance;
#endif
	}
	

	/// <summary>
	/// 作業詳細用Classとパラメータ
	/// </summary>
	internal class TimeWatchParam
	{
		private float startTime;
		private float endTime;
		private float deltaTime;
		private bool watching;

		internal int nest;
		
		internal void Update()
		{
			if (watching)
			{
				endTime = Time.realtimeSinceStartup;
				deltaTime += Time.deltaTime;
			}
		}
		internal void StartTimeWatch()
		{
			if (!watching)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = Time.realtimeSinceStartup;
				deltaTime = 0.0f;
				watching = true;
			}
		}
		internal void EndTimeWatch()
		{
			if (watching)
			{
				endTime = Time.realtimeSinceStartup;
				watching = false;
			}
		}
		internal float GetStartTime()
		{
			return startTime;
		}
		internal float GetEndTime()
		{
			return endTime;
		}
		internal float GetTimeWatch()
		{
			return endTime - startTime;
		}
		internal float GetDeltaTime()
		{
			return deltaTime;
		}
		internal bool IsWatching()
		{
			return watching;
		}
	}
	private Dictionary<int, TimeWatchParam> timeWatchParams = new Dictionary<int, TimeWatchParam>();

	#region Unity Function
	private void Awake()
	{
		createTime = Time.realtimeSinceStartup;
	}
	private void Update()
	{
		foreach (int key in timeWatchParams.Keys)
		{
			if (timeWatchParams[key] != null)
			{
				timeWatchParams[key].Update();
			}	
		}
	}
	#endregion
	internal void _StartTimeWatch(TimeWatchType type)
	{
		if (!timeWatchParams.ContainsKey((int)type))
		{
			TimeWatchParam newParam = new TimeWatchParam();
			newParam.StartTimeWatch();
			foreach (int key in timeWatchParams.Keys)
			{
				if (timeWatchParams[key] != null)
				{
					if (timeWatchParams[key].IsWatching())
					{	newParam.nest++;	}
				}
			}
			
			timeWatchParams.Add((int)type, newParam);
		}
	}
	
	internal void _EndTimeWatch(TimeWatchType type)
	{

		if (timeWatchParams.ContainsKey((int)type))
		{
			timeWatchParams[(int)type].EndTimeWatch();
		}
	}

	internal static void StartTimeWatch(TimeWatchType type)
	{
		if (Instance != null)
		{	Instance._StartTimeWatch(type);	}
	}
	internal static void EndTimeWatch(TimeWatchType type)
	{
		if (Instance != null)
		{	Instance._EndTimeWatch(type);	}
	}
	
	private void OnGUI()
	{
		if (skin != null)
		{	GUI.skin = skin;	}
		
		if (style == null)
		{
			style = new GUIStyle(GUI.skin.label);
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.UpperLeft;
		}
		
		if (base.gameObject != null)
		{
			if (GUI.Button(new Rect(10, 50, 200, 80), "Destroy Debug Loading"))
			{	Destroy(base.gameObject);	}
		}
		
		
		//time
		int index = 0;
		foreach (int key in timeWatchParams.Keys)
		{
			if (timeWatchParams[key] != null)
			{
				TimeWatchType watchKey = (TimeWatchType)key;
				TimeWatchParam watchParam = timeWatchParams[key];
				string label = watchKey.GetName()
							 + " Time = " + watchParam.GetTimeWatch();
				label += " (DeltaTime = " + watchParam.GetDeltaTime() + ")";
				if (watchParam.IsWatching())
				{
					label += "    (Watching)";
				}
				else
				{
					label += "    (S = " + (watchParam.GetStartTime() - createTime);
					label += "    E = " + (watchParam.GetEndTime() - createTime) + ")";
				}
				
				GUI.Label(new Rect(10 + (watchParam.nest * 50), 150 + (index * 20), 800, 20), label);
				
				index++;
			}
		}
	}
}
