/*
 * Shows the class promotion conditions as twelve ConditionList records in a scrolling RecordList,
 * along with a period display. RunInit fills the list from the player's class id, class points and
 * RankingContent.selfRank, then sets the period from the current game phase. recordListDestroy
 * empties the list before RankingContent moves to another screen. Clicking a record opens the
 * detail screen through RankingContent.OnClickConditionPanel. ReqDisp fades the window and
 * activates the period list on fade-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal class RankingContentSubCondition : MenuContentSubBase
{
	[SerializeField]
	private MenuTween tweenShareWindow;
    [SerializeField]
    private UIAtlas atlas;
	[SerializeField]
	private ConditionList conditionList;
	[SerializeField]
	private RankingPeriodList periodList;
	[SerializeField]
	private RankingContent rankingContent;
	[SerializeField]
	private UIAnchor anchorTop;
	
	private RecordList recordListCondition;

	// シーン開始
    internal override IEnumerator RunInit()
    {
        // 親クラスの処理
        yield return StartCoroutine(base.RunInit());

        drawDiscription();
		// Runs after the records are built and reads the phase data for the current GamePhaseId.
		setViewPeriod();
	}
	
	// シーン終了
    internal override IEnumerator RunEnd()
    {
        // 親クラスの処理
        yield return StartCoroutine(base.RunEnd());
    }

    // 表示リクエスト
    public override void ReqDisp(bool blIn)
    {
        if (blIn)
        {
            tweenShareWindow.ReqDispIn();
			// The period list is activated on fade-in but not deactivated on fade-out.
			periodList.gameObject.SetActive(true);
        }
        else
        {
            tweenShareWindow.ReqDispOut();
        }
    }
	
	public void OnDestroy()
	{
		conditionList = null;
	}

	// レコードリスト削除
	public void recordListDestroy()
	{
		List<GameObject> wList = recordListCondition.GetList();
		int wMax = wList.Count;
		// Destroys from the end, then removes all wMax entries from the list at once.
		for( int i = wMax - 1 ; i >= 0 ; i-- )
		{
			Destroy( wList[i] );
		}
		recordListCondition.RemoveRecord( 0, wMax );
	}

	public void OnClickPanel(int classNum)
	{
		if(null != rankingContent)
		{
			rankingContent.OnClickConditionPanel(classNum);
		}
	}
	
	// 説明文描画
	private void drawDiscription()
	{

		if( recordListCondition == null )
		{
			recordListCondition = RecordList.Create( tweenShareWindow.gameObject );
			// The list's y offset cancels anchorTop's local y so the records line up under the
			// anchored header.
			MenuUtility.SetLocalPositionXYZ( recordListCondition.gameObject, 0.0f, -anchorTop.transform.localPosition.y, 0.0f );
		}

		recordListCondition.InitOutside( 	this.gameObject,
											this.atlas, 
											140.0f, 
											new Rect( 15.0f, -210.0f, 740.0f, 530.0f ),
											new Rect( 305.0f, 230.0f, 11.0f, 450.0f )
										   );

		int wMyClassNo = (int)( GameManager.UserData.Value.class_id );
		int wPoint = GameManager.UserData.Value.class_point;
		
		for( int i = 1 ; i < 13 ; i++ )
		{
			ConditionList wRecord = Instantiate( conditionList ) as ConditionList;
			// Each record gets its class number 1 to 12, the player's class id, points and current
			// rank.
			wRecord.setParam(this, i, wMyClassNo, wPoint, rankingContent.selfRank);
			recordListCondition.AddRecord( wRecord.gameObject );
		}
		
		recordListCondition.ReqDispIn();
		// Scrolls back to the top on every initialisation.
		recordListCondition.ReqScroll(0.0f, 0.0f);
	}

	private void setViewPeriod()
	{
		int wPhaseId = GameManager.GamePhaseId;
		PhaseData wData = Database<PhaseDatabase, PhaseData>.Get(wPhaseId);
		System.DateTime onTime;
		
		// アプリ非公開ならstartAtてことにしとく
		if( wData.endAt.HasValue )
		{
			// Uses the phase end time when one is set, otherwise the start time.
			onTime = wData.endAt.Value;
		}
		else
		{
			onTime = wData.startAt.Value;
		}
		
		if( periodList == null )
		{
			return;
		}
		
		periodList.setParam(onTime);
	}
}
