/*
 * Base class for the raid operations-room sub screens. RunInit reads the polling interval constant
 * and, when asked, builds five hidden ability icons under groupAbilityIcon before preparing the
 * chat. Update starts a state-and-board fetch each time the interval passes while the raid screen
 * is idle. Sending a comment and pulling the record list down or up run the same kind of fetch,
 * and isUpdatingNow keeps these fetches from overlapping. Subclasses decide what happens after
 * each fetch through four abstract coroutines. Static helpers fill the enemy level, remaining-time
 * and platoon labels.
 */
using System;using System.Collections;using System.Collections.Generic;using System.Linq;using Network;using UnityEngine;[Serializable]internal abstract class RaidContentSubOperationsRoomBase:MenuContentSubBase{[SerializeField]protected GameObject groupChat;[SerializeField]internal RaidContentSubChat subChat;[SerializeField]private RaidContentIconAbility iconAbilitySource;[SerializeField]internal GameObject groupAbilityIcon;internal RaidContent raidContent;private DateTime?latestPollingStateTime;private int pollingSpanInSecond;private bool isUpdatingNow;private RaidContentIconAbility[]iconAbilityList;private static readonly Job[]jobAbilityOrder={Job.WhiteMage,Job.Knight,Job.BlackMage,Job.MagicKnight,Job.Berserker};internal bool IsUpdatingStateAndChat{get{return isUpdatingNow;}}internal override IEnumerator RunInit(){return RunInit(true);}internal IEnumerator RunInit(bool useAbilityIcon){yield return StartCoroutine(base.RunInit());raidContent=content as RaidContent;pollingSpanInSecond=Database<GameConstantDatabase,GameConstantData>.Get("RAID_OPERATION_ROOM_POLLING_TIME").IntValue;if(iconAbilityList==null&&useAbilityIcon){iconAbilityList=new RaidContentIconAbility[5];
// Each clone is parented under groupAbilityIcon, reset to unit scale and hidden until
// RenewVariableStatus places it.
for(int i=0;i<iconAbilityList.Length;i++){GameObject gameObject=UnityEngine.Object.Instantiate(iconAbilitySource.gameObject);
gameObject.transform.parent=groupAbilityIcon.transform;
MenuUtility.SetLocalScaleXYZ(gameObject,1f,1f,1f);
gameObject.SetActive(false);
iconAbilityList[i]=gameObject.GetComponent<RaidContentIconAbility>();
}
}
yield return StartCoroutine(subChat.RunInitOrReuse(base.gameObject,groupChat));
}
/// <summary>
/// Counts abilities per job: each ability_id is mapped to its job through RaidJobDatabase.GetJobId,
/// and unknown ids are skipped. For example, two white mage abilities and one knight ability give
/// {WhiteMage id: 2, Knight id: 1}. Nothing is drawn when the icons were never built, as after
/// RunInit(false).
/// </summary>
protected virtual void RenewVariableStatus(){RaidContent.RaidRecieveStatus raidRecieveStatus=raidContent.receiveStatus;
if(iconAbilityList!=null&&iconAbilityList.Length>0){Dictionary<int,int>dictionary=new Dictionary<int,int>();
if(raidRecieveStatus!=null){foreach(RaidJobAbilityStatusData raidJobAbilityStatusData in raidRecieveStatus.job_abilities){RaidJobData raidJobData=RaidJobDatabase.GetJobId(raidJobAbilityStatusData.ability_id);
if(raidJobData!=null){if(dictionary.ContainsKey(raidJobData.id)){dictionary[raidJobData.id]++;
}else{dictionary[raidJobData.id]=1;
}}}
}int num=50;
// The icons form one row: x starts at 0 and grows by 50 per icon while y stays 0, so five icons
// sit at x = 0, 50, 100, 150 and 200.
int num2=0;
int num3=0;
int num4=0;
// Jobs follow the fixed jobAbilityOrder, and the Job enum value is used as the job id key. A job
// with no abilities still gets an icon, with a count of 0.
for(int j=0;j<jobAbilityOrder.Length;j++){if(num4>=iconAbilityList.Length){break;}int index=(int)jobAbilityOrder[j];
int num5=(!dictionary.ContainsKey(index))?0:dictionary[index];
RaidContentIconAbility raidContentIconAbility=iconAbilityList[num4];
raidContentIconAbility.gameObject.SetActive(true);
MenuUtility.SetLocalPositionXY(raidContentIconAbility.gameObject,num3,num2);
iconAbilityList[num4].Renew(Database<RaidJobDatabase,RaidJobData>.Get(index),num5);
num4++;
num3+=num;
}
// Hides any icons left over after the job loop; with five jobs and five icons, none are left.
for(;num4<iconAbilityList.Length;num4++){iconAbilityList[num4].gameObject.SetActive(false);
}
}
}
/// <summary>
/// Picks the highest tier the user has progressed in, meaning a level above its start level or any
/// experience, checking high, then middle, then low; num is zero-based. A debug level overrides
/// this. With no progress, num stays 0 and the label reads Lv 1. For example, raid_level_high 3
/// above start_level_high gives num 2 and "Lv 3", capped at max_level.
/// </summary>
internal static void ApplyRaidEnemyLevel(UILabel labelEnemyLevel,RaidData raidData,RaidContent.RaidRecieveStatus receiveStatus){int num=0;
if(GameManager.DebugRaidLevel!=null){num=GameManager.DebugRaidLevel.Value-1;
}else if(receiveStatus.user_raid.raid_level_high>raidData.start_level_high||receiveStatus.user_raid.raid_exp_high>0){num=receiveStatus.user_raid.raid_level_high-1;
}else if(receiveStatus.user_raid.raid_level_middle>raidData.start_level_middle||receiveStatus.user_raid.raid_exp_middle>0){num=receiveStatus.user_raid.raid_level_middle-1;
}else if(receiveStatus.user_raid.raid_level>raidData.start_level_low||receiveStatus.user_raid.raid_exp>0){num=receiveStatus.user_raid.raid_level-1;
}
int num2=num+1;
if(num2>=raidData.max_level){num2=raidData.max_level;
}
labelEnemyLevel.text=MenuUtility.GetText("C_MENU_COMMON_LV")+" "+num2;
labelEnemyLevel.gameObject.SetActive(false);
}
internal static void ApplyRaidRestTime(UILabel labelRestTime,RaidData raidData){ApplyRaidRestTime(labelRestTime,raidData,string.Empty);
}
/// <summary>
/// Each component of endAt minus server time is clamped at 0 on its own. Once the end has passed,
/// all of them are zero or negative, so the label shows 0 days, 0 hours, 0 minutes. A debug raid id
/// forces the fixed values 0, 1 and 23.
/// </summary>
internal static void ApplyRaidRestTime(UILabel labelRestTime,RaidData raidData,string prefixString){labelRestTime.text=prefixString;
TimeSpan timeSpan=raidData.endAt-GameManager.ServerTime;
int num=timeSpan.Days;
int num2=timeSpan.Hours;
int num3=timeSpan.Minutes;
if(GameManager.DebugRaidId!=null){num=0;
num2=1;
num3=23;
}
if(num<0){num=0;
}
if(num2<0){num2=0;
}
if(num3<0){num3=0;
}
labelRestTime.text+=MenuUtility.GetText("C_MENU_COMMON_REST_TIME_DHM",num,num2,num3);
}
/// <summary>
/// The rank shows 0 when there is no status. The member label shows how many members have a
/// battled_at value, out of all team members.
/// </summary>
internal static void ApplyRaidPlatoonInfo(UILabel labelPlatoonRankValue,UILabel labelMemberNum,RaidContent.RaidRecieveStatus receiveStatus){int num=0;
if(receiveStatus!=null){num=receiveStatus.team_level;
}
labelPlatoonRankValue.text=string.Empty+num;
int num2=0;
int num3=0;
if(receiveStatus!=null){num3=receiveStatus.team_members.Count;
foreach(RaidTeamMemberData raidTeamMemberData in receiveStatus.team_members){if(raidTeamMemberData.battled_at!=null){num2++;
}}
}labelMemberNum.text=MenuUtility.GetText("C_MENU_RAID_IN_MEMBER_NUM",num2,num3);
}
/// <summary>
/// Disables input, waits for any running fetch, fetches, then hands control back before the
/// follow-up handler. The comment flag wins over the pull-down flag, and polling is used when
/// neither is set.
/// </summary>
private IEnumerator RunUpdateRaidStateAndChat(bool isOnSendCommentSuccess,bool isOnPulldown){content.SetControl(false);
while(isUpdatingNow){yield return 0;
}
isUpdatingNow=true;
RaidContent.NewRaidStateGetterByPolling getter=new RaidContent.NewRaidStateGetterByPolling(raidContent,subChat);
yield return raidContent.StartCoroutine(getter.RunMessageGetStateAndTeamBoard());
content.RetControl();
if(isOnSendCommentSuccess){yield return raidContent.StartCoroutine(OnMessageGetStateAndTeamBoardFinishedAfterSendComment(getter));
}else if(isOnPulldown){yield return raidContent.StartCoroutine(OnMessageGetStateAndTeamBoardFinishedAfterPulldown(getter));
}else{yield return raidContent.StartCoroutine(OnMessageGetStateAndTeamBoardFinished(getter));
}DateTime now=GameManager.ServerTime;
// The timestamp is set after the handler finishes, so the next poll interval counts from the end
// of this fetch, not from its start.
latestPollingStateTime=now;
isUpdatingNow=false;
}
/// <summary>
/// The first call only seeds the timestamp. A pollingSpanInSecond of zero or less turns polling
/// off. With a span of 30 and a last fetch at 12:00:00, a fetch starts at 12:00:30 or later, but
/// only if the sub scene is not Max, no comment is being typed, no platoon dialog or web view is
/// open, the tutorial is not running, and the subclass hook allows it.
/// </summary>
internal virtual void Update(){if(isUpdatingNow){return;}
DateTime now=GameManager.ServerTime;
if(latestPollingStateTime==null){latestPollingStateTime=now;
}DateTime?dateTime=latestPollingStateTime;
TimeSpan?timeSpan=(!dateTime.HasValue)?((TimeSpan?)null):now-dateTime.Value;
if(pollingSpanInSecond>0){if(timeSpan.Value.TotalSeconds>=pollingSpanInSecond&&raidContent.SubSceneId!=RaidContent.SubScene.Max&&!raidContent.IsInputingComment&&!raidContent.IsPlatoonDetailDialogOpening&&!raidContent.IsEventWebViewOpening&&!raidContent.IsInTutorial&&CanUpdateNowByPollingExceptForDefaultCondition()){raidContent.StartCoroutine(RunUpdateRaidStateAndChat(false,false));
}}
}
/// <summary>
/// Hook for subclasses to block polling; the base always allows it.
/// </summary>
protected virtual bool CanUpdateNowByPollingExceptForDefaultCondition(){return true;}
/// <summary>
/// If a fetch is already running, this returns without refreshing.
/// </summary>
internal IEnumerator OnSendCommentSuccess(){if(isUpdatingNow){yield break;
}content.SetControl(false);
yield return raidContent.StartCoroutine(RunUpdateRaidStateAndChat(true,false));
content.RetControl();
}
/// <summary>
/// Like OnSendCommentSuccess, a pull-down during a running fetch is dropped.
/// </summary>
internal IEnumerator OnRecordListPulldownRelease(){if(isUpdatingNow){yield break;
}yield return raidContent.StartCoroutine(RunUpdateRaidStateAndChat(false,true));
}
/// <summary>
/// Loads older messages: unlike the other triggers it waits for a running fetch instead of
/// skipping. It passes the number of records already shown, and it does not reset the poll timer.
/// </summary>
internal IEnumerator OnRecordListPullupRelease(){while(isUpdatingNow){yield return 0;
}content.SetControl(false);
isUpdatingNow=true;
RaidContent raidContent=content as RaidContent;
RaidContent.NewRaidStateGetterByPolling getter=new RaidContent.NewRaidStateGetterByPolling(raidContent,subChat,true,subChat.recordListInside.Count,false);
yield return raidContent.StartCoroutine(getter.RunMessageGetStateAndTeamBoard());
content.RetControl();
yield return raidContent.StartCoroutine(OnMessageGetOlderTeamBoardFinished(getter));
isUpdatingNow=false;
}
/// <summary>
/// Inserts the messages already held in receiveStatus without animation, and returns quietly when
/// the content, status or messages are missing.
/// </summary>
internal IEnumerator OnRaidContentSubSceneChangedToThisSubScene(){if(raidContent==null){yield break;
}RaidContent.RaidRecieveStatus raidRecieveStatus=raidContent.receiveStatus;
if(raidRecieveStatus==null){yield break;
}if(raidRecieveStatus.messages==null){yield break;
}yield return raidContent.StartCoroutine(subChat.RunInsertNewerMessagesInRaidContentWithoutAnimation(raidRecieveStatus.messages));
}
/// <summary>
/// RunUpdateRaidStateAndChat calls this after a poll, and the next two after a sent comment or a
/// pull-down.
/// </summary>
protected abstract IEnumerator OnMessageGetStateAndTeamBoardFinished(RaidContent.NewRaidStateGetterByPolling getter);
protected abstract IEnumerator OnMessageGetStateAndTeamBoardFinishedAfterSendComment(RaidContent.NewRaidStateGetterByPolling getter);
protected abstract IEnumerator OnMessageGetStateAndTeamBoardFinishedAfterPulldown(RaidContent.NewRaidStateGetterByPolling getter);
/// <summary>
/// Called after a pull-up fetch of older messages.
/// </summary>
protected abstract IEnumerator OnMessageGetOlderTeamBoardFinished(RaidContent.NewRaidStateGetterByPolling getter);
}
