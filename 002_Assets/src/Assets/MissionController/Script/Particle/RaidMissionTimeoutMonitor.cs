/*
 * Counts down the raid battle time and shows it on the LeftTimeNumber label. Update first copies
 * battle_time from RaidMissionController's raid data, then finds the label and draws the starting
 * value, and it only ticks once both steps have succeeded. Ticking begins 2 seconds after
 * CountStart and stops with CountStop. RaidMissionController reads timeLeft to react in the final
 * second.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using CruFramework.Audio;
using UnityEngine;

public class RaidMissionTimeoutMonitor : MonoBehaviour
{
	[SerializeField]
	internal float presetTime;

	internal float timeLeft;

	internal bool monitoring;

	internal LeftTimeNumber timeLeftUI;

	internal bool chengeColor;

	internal float dispNum;

	private static RaidMissionTimeoutMonitor instance = null;

	private bool getTimeFlag;

	private bool getTimeUIFlag;

	internal static RaidMissionTimeoutMonitor Instance
	{
		get
		{
			return instance;
		}
	}

	internal bool Monitoring
	{
		get
		{
			return monitoring;
		}
	}

	internal float TimeLeft
	{
		get
		{
			return timeLeft;
		}
	}

	private void Start()
	{
	}

	internal void CountStart()
	{
		StartCoroutine("WaitCountStart");
	}

	internal void CountStop()
	{
		monitoring = false;
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so a changed time scale stretches or shrinks this 2 second
	/// delay.
	/// </summary>
	internal IEnumerator WaitCountStart()
	{
		yield return new WaitForSeconds(2f);
		monitoring = true;
	}

	private void Update()
	{
		if (!getTimeFlag && RaidMissionController.Instance.raid_data != null && RaidMissionController.Instance.raid_data.battle_time > 0)
		{
			presetTime = RaidMissionController.Instance.raid_data.battle_time;
			timeLeft = presetTime;
			getTimeFlag = true;
		}
		if (getTimeFlag && !getTimeUIFlag)
		{
			GameObject timeNumberObject = GameObject.Find("LeftTimeNumber");
			if (timeNumberObject != null)
			{
				timeLeftUI = timeNumberObject.gameObject.GetComponent<LeftTimeNumber>();
				if (timeLeftUI != null)
				{
					dispNum = timeLeft;
					timeLeftUI.DrawLeftTimeNumber(string.Format("{0}:{1:00}", Mathf.Floor(dispNum / 60f), Mathf.Floor(dispNum % 60f)));
					getTimeUIFlag = true;
				}
			}
		}
		if (!getTimeFlag || !getTimeUIFlag)
		{
			return;
		}
		if (monitoring)
		{
			if (!MissionController.Instance.isPause && MissionController.Instance.inBattle && !MissionController.Instance.compulsionIdling)
			{
				// Time drains at RAID_BATTLE_SPEED over BATTLE_SPEED_NORMAL per second, and it
				// stands still while paused, out of battle or forced to idle; a ratio of 1.5 to 1
				// takes 1.5 seconds off per second.
				timeLeft -= Time.deltaTime * Database<GameConstantDatabase, GameConstantData>.Get("RAID_BATTLE_SPEED").FloatValue / Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue;
			}
			// Mission raids never drop below 10 seconds here.
			if (timeLeft < 10f && MissionController.Instance.missionStartRecieveData != null && MissionController.Instance.missionStartRecieveData.raidExtraData != null && MissionController.Instance.missionStartRecieveData.raidExtraData.missionRaid)
			{
				timeLeft = 10f;
			}
			// Shown as minutes and zero-padded seconds, so 125 seconds reads 2:05; negative time
			// reads 0:00.
			dispNum = timeLeft;
			if (timeLeft < 0f)
			{
				dispNum = 0f;
			}
			if (timeLeftUI != null)
			{
				timeLeftUI.DrawLeftTimeNumber(string.Format("{0}:{1:00}", Mathf.Floor(dispNum / 60f), Mathf.Floor(dispNum % 60f)));
			}
		}
		// The label turns red once, on the first frame under 10 seconds, whether or not monitoring
		// is on.
		if (!chengeColor && timeLeft < 10f)
		{
			if (timeLeftUI != null)
			{
				timeLeftUI.ChengeColor(Color.red);
			}
			chengeColor = true;
		}
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Object.Destroy(this);
		}
	}
}
