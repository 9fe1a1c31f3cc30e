/*
 * Requests a page of raid status and replaces the stored raid status with one built from the
 * reply. The constructor copies offset, count and phase_id into private fields, which
 * OnSendContent appends to the url. The reply's AfterSetup passes raid id, state, enemy HP and
 * result to ReflectDebugRaidSetting by reference. ReflectedGame then builds a fresh RaidStatusData
 * and clears the home info update time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageRaidGetStatus : MenuMessageBase
{
	/// <summary>
	/// Copies of the send data taken in the constructor, so later edits to the send data object do
	/// not change the url.
	/// </summary>
	private int sendPhaseId;
	private int sendCount;
	private int sendOffset;
/*------------------------------------------------------------------------------*
	内部クラス
 *------------------------------------------------------------------------------*/
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData() {}

		internal int phase_id;
		internal int offset;
		internal int count;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		public MessageRecieveData() {}
		internal int raid_id;
		internal RaidState raid_state;
		internal RaidResult raid_result;
		internal long raid_enemy_hp;
		internal int team_number;
		internal List<RaidTeamMemberData> team_members;
		internal int team_level;
		internal int team_class_point;
		internal RaidUserStatusData user_raid;
		internal List<RaidJobAbilityStatusData> job_abilities;
		internal List<TeamBoardMessageData> messages;

		public override void AfterSetup()
		{
			// All four fields are passed by ref, so the debug raid setting may overwrite them
			// before ReflectedGame builds the status.
			RequirementCommonData.ReflectDebugRaidSetting(ref this.raid_id, ref this.raid_state, ref this.raid_enemy_hp, ref this.raid_result);
		}
	}

/*------------------------------------------------------------------------------*
	外部変数
 *------------------------------------------------------------------------------*/
	[System.Reflection.Obfuscation(Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/raid/get_status";
/*------------------------------------------------------------------------------*
	外部メソッド
 *------------------------------------------------------------------------------*/
	//=========================================================================
	//	外部メソッド
	//=========================================================================
	internal MessageRaidGetStatus(Message.FinishedCallback onFinished, MessageSendData sendData)
		: base(IsErrorSupport, onFinished)
	{
		this.messageSendData = sendData;
		this.sendOffset = sendData.offset;
		this.sendCount = sendData.count;
		this.sendPhaseId = sendData.phase_id;
	}

	//=========================================================================
	//	内部メソッド
	//=========================================================================
	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data)
	{
		// count and offset are always appended, and phase_id only when positive. Example: count
		// 20, offset 40, phase 0 gives &count=20&offset=40.
		url = url + string.Format( "&count={0}", this.sendCount );
		url = url + string.Format( "&offset={0}", this.sendOffset );

		if (this.sendPhaseId > 0)
		{
			url = url + string.Format("&phase_id={0}", this.sendPhaseId);
		}

		return true;
	}

	//========================================
	//	サーバーが返すエラー時の処理
	//========================================
	private static bool IsErrorSupport(MessageResultCode result_code)
	{
		Debug.Log("MessageRaidGetStatus.IsErrorSupport() S resultCode:" + result_code);
		
		var ret = false;

		Debug.Log("MessageRaidGetStatus.IsErrorSupport() E Ret:" + ret);

		return ret;
	}
	
	//========================================
	//	反映処理
	//========================================
	internal override void ReflectedGame()
	{
		var recieveData = this.messageRecieveData as MessageRecieveData;

		// The whole stored status is replaced rather than patched.
		var raidStatus = new RaidStatusData(recieveData);
		GameManager.RaidStatusData.Value = raidStatus;

		// Clears the last home info update time once the raid status has changed.
		GameManager.ClearLastUpdateHomeInfoTime();
	}
}
