/*
 * Shows a list of twelve class entries as BonusList records in a scrolling RecordList inside the
 * shared window. RunInit builds the records from the player's class id and class points, and
 * recordListDestroy removes them again. The owning content calls recordListDestroy before it
 * switches screens. Panel clicks are forwarded to RankingContent.OnClickConditionPanel, which
 * opens the detail screen. ReqDisp only fades the window tween in or out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal class RankingContentSubBonus : MenuContentSubBase
{
	[SerializeField]
	private MenuTween tweenShareWindow;
    [SerializeField]
    private UIAtlas atlas;
	[SerializeField]
	private BonusList bonusList;
	[SerializeField]
	private RankingContent rankingContent;	
	
	private RecordList recordListCondition;

	// シーン開始
    internal override IEnumerator RunInit()
    {
        // 親クラスの処理
        yield return StartCoroutine(base.RunInit());

        drawDiscription();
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
        }
        else
        {
            tweenShareWindow.ReqDispOut();
        }
    }
	
	public void OnDestroy()
	{
		bonusList = null;
	}

	// レコードリスト削除
	public void recordListDestroy()
	{
		List<GameObject> wList = recordListCondition.GetList();
		int wMax = wList.Count;
		// Destroys the objects from the end, then removes all wMax entries from the list in one
		// call.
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

		// The RecordList is created once and reused; later runs only re-initialise and refill it.
		if( recordListCondition == null )
		{
			recordListCondition = RecordList.Create( tweenShareWindow.gameObject );
			MenuUtility.SetLocalPositionXYZ( recordListCondition.gameObject, 0.0f, 0.0f, 0.0f );
		}

		recordListCondition.InitOutside( 	this.gameObject,
											this.atlas, 
											140.0f, 
											new Rect( 15.0f, -230.0f, 740.0f, 550.0f ),
											new Rect( 305.0f, 230.0f, 11.0f, 450.0f )
										   );

		int wMyClassNo = (int)( GameManager.UserData.Value.class_id );
		int wPoint = GameManager.UserData.Value.class_point;
		
		// Builds one record for each class number from 1 to 12.
		for( int i = 1 ; i < 13 ; i++ )
		{
			int wClassPoint = i;
			
			BonusList wRecord = Instantiate( bonusList ) as BonusList;
			// The flag is true when the player's class id is at most this class number, e.g. class
			// id 3 flags records 3 to 12.
			bool blAchieve = ((wMyClassNo <= wClassPoint))&&(true);
			wRecord.setParam(this, wClassPoint, wPoint, blAchieve);
			
			recordListCondition.AddRecord( wRecord.gameObject );
		}
		
		recordListCondition.ReqDispIn();
	}
}
