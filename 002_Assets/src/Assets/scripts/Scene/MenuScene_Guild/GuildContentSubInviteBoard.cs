/*
 * Shows the guild recruiting board as a scrolling list built from
 * contentGuild.listGetInviteBoardResult, and fetches further pages when the player releases the
 * list's pull-up. RunInit builds the first records and copies their data into listMessageData.
 * OnRecordListPullupRelease asks contentGuild for the next page, whose entries it then reads from
 * listGetInviteBoardResult, and adds only those whose id is not in listMessageData. Paging stops
 * at 100 entries in total or when a page comes back shorter than requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal class GuildContentSubInviteBoard : MenuContentSubBase
{
    [SerializeField]
    private GuildContentRecordInviteBoard recordSource;

	/// <summary>
	/// Upper bound on the entries fetched in total; requests are clamped so the offset plus the
	/// request count never exceeds it.
	/// </summary>
	private readonly int GUILD_INVITE_BOARD_MAX_SEARCH_COUNT = 100;

    private GuildContent contentGuild;

    /// <summary>
    /// Entries known from the first load; their ids are checked to skip duplicates in later pages.
    /// </summary>
    internal List<GuildRecruitingMessageData>  listMessageData;


    //--------------------------------------------------------------------------------
    // override.
    //--------------------------------------------------------------------------------
    internal override IEnumerator RunInit()
    {
        _Log.W("GuildContentSubInviteBoard.RunInit() S");
        yield return StartCoroutine( base.RunInit() );

        this.contentGuild = this.content as GuildContent;


		// レコードリスト初期化.
        yield return StartCoroutine( RunRecordListInit( this.gameObject ) );

        // 条件に応じたデータでレコード作成.
        foreach (GuildRecruitingMessageData  data in this.contentGuild.listGetInviteBoardResult)
        {
            // Each record is a clone of the recordSource template and is added without alignment,
            // so the list is aligned once by ReAlignment after the loop.
            GuildContentRecordInviteBoard record = MenuUtility.Clone<GuildContentRecordInviteBoard>
                ( null,this.recordSource.gameObject );

            // レコード初期化.
            record.Init( data, this.contentGuild.IsDispTypeFree );

            // レコード追加
            this.recordListOutside.AddRecord( record, /*blAlignment*/false );
        }

        // レコードの正規化.
        this.recordListOutside.ReAlignment();

        // ※異常終了対策.1フレで次フレに進む.
        yield return 0;

        // これ以上の検索件数がある場合にプルアップを有効に.
        if( this.contentGuild.listGetInviteBoardResult.Count>=MessageGuildGetRecruitingMessages.GetCountMax )
        {
            // A full first page (count reaching GetCountMax) is taken as a sign that more entries
            // exist, so pull-up is enabled; a shorter page leaves it off.
            this.recordListOutside.PullupEnable();
        }

        this.recordListOutside.SetStringRecordNone( MenuUtility.GetText( "C_MENU_GUILD_INVITE_BOARD_NONE_SEARCH" ) );


        // A fresh list on each init, so ids from an earlier visit are not carried over.
        listMessageData = new List<GuildRecruitingMessageData>();
        foreach (GuildRecruitingMessageData  data in this.contentGuild.listGetInviteBoardResult)
        {
            listMessageData.Add(data);
        }

        _Log.W("GuildContentSubInviteBoard.RunInit() E");
    }
    // 終了処理.
    internal override IEnumerator RunEnd()
    {
        _Log.W("GuildContentSubInviteBoard.RunEnd() S");

        yield return StartCoroutine( base.RunEnd() );

        _Log.W("GuildContentSubInviteBoard.RunEnd() E");
    }

    //--------------------------------------------------------------------------------
    // イベント受信関数.
    //--------------------------------------------------------------------------------
	// レコードリストプルアップ解除実行通知.
	internal IEnumerator OnRecordListPullupRelease()
	{
        _Log.W("GuildContentSubInviteBoard.OnRecordListPullupRelease() S");

        this.contentGuild.SetControl( false );

        int reqCount   = MessageGuildGetRecruitingMessages.GetCountMax;

        // 検索上限件数.
        int searchRecordMax = GUILD_INVITE_BOARD_MAX_SEARCH_COUNT;
        // Example: with offset 90, a page size of 20 and the cap of 100, 90 + 20 > 100, so only 10
        // are requested; at offset 100 the count becomes 0 and pull-up is turned off below.
        if( ( this.contentGuild.InviteBoardNextOffset + reqCount ) > searchRecordMax )
        {
            reqCount = searchRecordMax - this.contentGuild.InviteBoardNextOffset;
        }
        
        _Log.Y("Search Offset:"+this.contentGuild.InviteBoardNextOffset+" ReqNum:"+reqCount);

        if (reqCount > 0)
        {
            // 保持している募集案内を取ってくる.
            yield return StartCoroutine( contentGuild.RunMessageGetInviteBoard( reqCount ) );
            _Log.Y("GetNum:"+this.contentGuild.listGetInviteBoardResult.Count);

            // レコードを更新処理.
            List<GuildRecruitingMessageData> listAddMessageData = new List<GuildRecruitingMessageData>();
            // Skipped when the page is empty; pull-up is still turned off below, because 0 is
            // fewer than requested.
            if( contentGuild.listGetInviteBoardResult.Count > 0 )
            {
                // 既に追加されている分は除外.
                foreach (GuildRecruitingMessageData  resultData in this.contentGuild.listGetInviteBoardResult)
                {
                    bool isAdd = true;
                    foreach (GuildRecruitingMessageData  knownData in listMessageData)
                    {
                        // Matching is by id only; a result sharing an id with a known entry is
                        // dropped.
                        if( resultData.id==knownData.id )
                        {
                            isAdd = false;
                            break;
                        }
                    }
                    if( isAdd )
                    {
                        listAddMessageData.Add( resultData );
                    }
                }

                foreach (GuildRecruitingMessageData  data in listAddMessageData)
                {
                    GuildContentRecordInviteBoard record = MenuUtility.Clone<GuildContentRecordInviteBoard>
                        ( null,this.recordSource.gameObject );

                    // レコード初期化.
                    record.Init( data, this.contentGuild.IsDispTypeFree );

                    // レコード追加
                    this.recordListOutside.AddRecord( record );
                }
                yield return 0;
            }

            // A page shorter than requested is treated as the end, so no further pull-ups are
            // offered.
            if( contentGuild.listGetInviteBoardResult.Count < reqCount )
            {
                this.recordListOutside.PullupDisable();
            }
        }
        else
        {
            this.recordListOutside.PullupDisable();
        }

        // Control is returned on every path, including when nothing was requested.
        this.contentGuild.RetControl();

        _Log.W("GuildContentSubInviteBoard.OnRecordListPullupRelease() E");
	}
}
