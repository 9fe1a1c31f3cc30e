/*
 * Small helpers for the raid content. One replays the raid BGM for the current raid state after a
 * profile view ends. The other two redraw every platoon member record in either the current
 * sub-scene's list or the platoon detail dialog's member list, skipping records without that
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー-レイドコンテンツ.
/// </summary>
internal sealed partial class RaidContent : MenuContentMemberSelectBase
{
    internal IEnumerator ProfileAdditionalContentEndCallback()
    {
        string bgmKey;
        if (isRaidIn)
        {
            bgmKey = "RAID_SELECT_DURING_RAID";
        }
        else
        {
            bgmKey = "RAID_SELECT_WEEKDAY";
        }
        SoundUtility.PlayBGM(bgmKey);

        yield break;
    }

    internal void RenewRecordPlatoonMemberAll()
    {
        var list = GetNowSubScene().recordListOutside.GetList();
        foreach (var record in list)
        {
            var recordPlatoonMember = record.GetComponent<MenuRecordPlatoonMember>();
            if (recordPlatoonMember != null)
            {
                recordPlatoonMember.RenewDisp();
            }
        }
    }

    internal void RenewRecordRaidPlatoonMemberAll()
    {
        var list = dialogPlatoonDetail.groupMemberList.recordListInside.GetList();
        foreach (var record in list)
        {
            var recordPlatoonMember = record.GetComponent<MenuRecordRaidPlatoonMember>();
            if (recordPlatoonMember != null)
            {
                recordPlatoonMember.RenewDisp();
            }
        }
    }
}
