/*
 * Operations-room screen shown while inside a raid. Init fills the banner, enemy name and level,
 * places the boost-info panel at x 140, and lowers the chat by 20 when a boost is shown. After
 * each fetch it refreshes the remaining-time and platoon labels and inserts new messages with
 * animation, or older ones without. It also runs the show and hide tweens of its six panels
 * together.
 */
using System;using System.Collections;using System.Collections.Generic;using Network;using UnityEngine;[Serializable]internal class RaidContentSubOperationsRoomIn:RaidContentSubOperationsRoomBase{[SerializeField]private MenuTween menuTweenBanner;[SerializeField]private MenuTween menuTweenGoToRaid;[SerializeField]private MenuTween menuTweenChat;[SerializeField]private MenuTween menuTweenStatus;[SerializeField]private MenuTween menuTweenBoostInfo;[SerializeField]private MenuTween menuTweenPlatoonInfo;[SerializeField]private UILabel labelEnemyName;[SerializeField]private UILabel labelEnemyLevel;[SerializeField]private UILabel labelRestTime;[SerializeField]private CommonIconSetter iconSetterEventBanner;[SerializeField]internal UISprite spriteButtonGoToRaid;[SerializeField]private UISprite spriteRaidExtended;[SerializeField]internal UISprite spritePlatoonRank;[SerializeField]private UILabel labelPlatoonRankValue;[SerializeField]internal UISprite spritePlatoonDetailButton;[SerializeField]internal UILabel labelMemberNum;internal override IEnumerator RunInit(){yield return StartCoroutine(base.RunInit());
RaidData raidData=raidContent.raidData;
if(menuTweenBoostInfo!=null){Vector3 dispPos=menuTweenBoostInfo.DispPos;
menuTweenBoostInfo.DispPos=new Vector3(140f,dispPos.y,dispPos.z);
MenuUtility.SetLocalPositionX(menuTweenBoostInfo.gameObject,140f);
}if(!string.IsNullOrEmpty(raidData.event_icon)){iconSetterEventBanner.ReqSet(raidData.event_icon);
}labelEnemyName.text=raidData.raid_enemy_name;
RaidContentSubOperationsRoomBase.ApplyRaidEnemyLevel(labelEnemyLevel,raidData,raidContent.receiveStatus);
RenewVariableStatus();
subChat.gameObject.SetActive(true);
bool isBoostOn=UserBoostDataExists();
Vector3 currentDispPos=menuTweenChat.gameObject.transform.localPosition;
// The chat's shown y is -20 when a user boost exists and 0 otherwise; x and z stay as they are.
menuTweenChat.DispPos=new Vector3(currentDispPos.x,(float)((!isBoostOn)?0:-20),currentDispPos.z);
spriteRaidExtended.gameObject.SetActive(raidContent.IsRaidKnockDown);
yield return 0;
}
/// <summary>
/// True only when the lookup succeeds and one of slots 1 to 3 has a positive value and a non-null
/// time; slot 0 is never checked.
/// </summary>
private bool UserBoostDataExists(){float[]array=null;
UnixTimeForServer[]array2=null;
bool[]array3=null;
bool flag=MenuUtility.GetDispMaxPriorityUserBoostData(out array,out array2,out array3);
for(int i=1;i<4;i++){if(flag&&array[i]>0f&&array2[i]!=null){return true;}
}
return false;
}
/// <summary>
/// The time prefix depends on whether the enemy is knocked down. With no status, the platoon labels
/// keep their previous text.
/// </summary>
protected override void RenewVariableStatus(){base.RenewVariableStatus();
RaidData raidData=raidContent.raidData;
RaidContent.RaidRecieveStatus receiveStatus=raidContent.receiveStatus;
string restTimeText=(!raidContent.IsRaidKnockDown)?MenuUtility.GetText("C_MENU_RAID_IN_TO_END",string.Empty):MenuUtility.GetText("C_MENU_RAID_IN_TO_END_WHEN_ENEMY_KNOCK_DOWN");
RaidContentSubOperationsRoomBase.ApplyRaidRestTime(labelRestTime,raidData,restTimeText);
if(receiveStatus==null){return;}
RaidContentSubOperationsRoomBase.ApplyRaidPlatoonInfo(labelPlatoonRankValue,labelMemberNum,receiveStatus);
}
internal override IEnumerator RunEnd(){_Log.W("RaidContentSubOperationsRoomIn.RunEnd() S");
yield return StartCoroutine(base.RunEnd());
_Log.W("RaidContentSubOperationsRoomIn.RunEnd() E");
}
protected override IEnumerator OnMessageGetStateAndTeamBoardFinished(RaidContent.NewRaidStateGetterByPolling getter){return OnMessageGetStateAndTeamboardFinishedImpl(getter,false);
}
protected override IEnumerator OnMessageGetStateAndTeamBoardFinishedAfterSendComment(RaidContent.NewRaidStateGetterByPolling getter){return OnMessageGetStateAndTeamboardFinishedImpl(getter,true);
}
protected override IEnumerator OnMessageGetStateAndTeamBoardFinishedAfterPulldown(RaidContent.NewRaidStateGetterByPolling getter){return OnMessageGetStateAndTeamboardFinishedImpl(getter,true);
}
/// <summary>
/// The labels and comment times refresh on every fetch. New messages are inserted with animation
/// while input is locked. scrollTo is true after a sent comment or a pull-down and false for
/// polling.
/// </summary>
private IEnumerator OnMessageGetStateAndTeamboardFinishedImpl(RaidContent.NewRaidStateGetterByPolling getter,bool scrollTo){RenewVariableStatus();
subChat.RenewCommentTime();
if(getter.HasNewMessages){raidContent.SetControl(false);
yield return raidContent.StartCoroutine(subChat.RunInsertNewerMessagesInRaidContentWithAnimation(getter.GotMessages,scrollTo));
raidContent.RetControl();
}}
public override void ReqDisp(bool blIn,float addDelay){base.ReqDisp(blIn,addDelay);
menuTweenStatus.ReqDisp(blIn,addDelay);
menuTweenBanner.ReqDisp(blIn,addDelay);
menuTweenGoToRaid.ReqDisp(blIn,addDelay);
menuTweenBoostInfo.ReqDisp(blIn,addDelay);
menuTweenPlatoonInfo.ReqDisp(blIn,addDelay);
menuTweenChat.ReqDisp(blIn,addDelay);
}
/// <summary>
/// Showing counts as finished only when the base and all six tweens have finished; IsDispOutEnd
/// works the same way for hiding.
/// </summary>
public override bool IsDispInEnd(){return base.IsDispInEnd()&&menuTweenStatus.IsDispInEnd()&&menuTweenBanner.IsDispInEnd()&&menuTweenGoToRaid.IsDispInEnd()&&menuTweenChat.IsDispInEnd()&&menuTweenBoostInfo.IsDispInEnd()&&menuTweenPlatoonInfo.IsDispInEnd();
}
public override bool IsDispOutEnd(){return base.IsDispOutEnd()&&menuTweenStatus.IsDispOutEnd()&&menuTweenBanner.IsDispOutEnd()&&menuTweenGoToRaid.IsDispOutEnd()&&menuTweenChat.IsDispOutEnd()&&menuTweenBoostInfo.IsDispOutEnd()&&menuTweenPlatoonInfo.IsDispOutEnd();
}
/// <summary>
/// Counts members whose battled_at lies within the given minutes of server time, skipping null
/// ones. With minute 60, a battle 30 minutes ago counts and one 61 minutes ago does not.
/// </summary>
internal int GetBattledMemberNum(List<RaidTeamMemberData>members,int minute){int num=0;
foreach(RaidTeamMemberData raidTeamMemberData in members){if(raidTeamMemberData.battled_at==null){continue;}if((GameManager.ServerTime-raidTeamMemberData.battled_at.ToDateTime()).TotalMinutes<=minute){num++;
}}
return num;
}
/// <summary>
/// An empty result sets IsOldestMessageReceived on the chat instead of inserting anything.
/// </summary>
protected override IEnumerator OnMessageGetOlderTeamBoardFinished(RaidContent.NewRaidStateGetterByPolling getter){subChat.RenewCommentTime();
if(getter.GotMessages.Count>0){yield return raidContent.StartCoroutine(subChat.RunInsertOlderMessagesInRaidContentWithoutAnimation(getter.GotMessages));
}else{subChat.IsOldestMessageReceived=true;
}}
}
