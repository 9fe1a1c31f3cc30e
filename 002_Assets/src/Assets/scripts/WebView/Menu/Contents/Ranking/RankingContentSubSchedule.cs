/*
 * Builds a schedule list of ten rows with fixed sample text and shows it; the record list is
 * created once and reused. recordListDestroy destroys every row from last to first and then
 * removes them all from the record list.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
class RankingContentSubSchedule : MenuContentSubBase
{
	[SerializeField]
	private MenuTween tweenShareWindow;
	
	[SerializeField]
	private UIAtlas atlas;
	
	[SerializeField]
	private ScheduleList scheduleList;
	
	private RecordList recordListSchedule = null;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());
		drawDiscription();
	}
	
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
	
	public override void ReqDisp(bool blIn)
	{
		if (blIn) {
			tweenShareWindow.ReqDispIn();
		} else {
			tweenShareWindow.ReqDispOut();
		}
	}
	
	public void OnDestroy()
	{
		scheduleList = null;
	}
	
	public void recordListDestroy()
	{
		List<GameObject> list = recordListSchedule.GetList();
		int listSize = list.Count;
		for(int i=listSize-1; i>=0; i--)
		{
			Destroy(list[i]);
		}
		recordListSchedule.RemoveRecord(0, listSize);
	}
	
	internal virtual IEnumerator OnClickMenuRecordItem(MenuRecordItem record)
	{
		yield break;
	}
	
	private void drawDiscription()
	{
		if(null == recordListSchedule)
		{
			recordListSchedule = RecordList.Create(tweenShareWindow.gameObject);
			recordListSchedule.gameObject.SetLocalPositionXYZ(0f, 0f, 0f);
		}
		recordListSchedule.InitOutside
			(gameObject,  atlas,  100.0f, new Rect(15f, -230f, 740f, 550f), new Rect(305f, 230f, 11f, 450f));
		
		// i&1 gives 0, 1, 0, 1… as each row's alternating flag.
		for(int i=0; i<10; i++)
		{
			var view = Instantiate(scheduleList) as ScheduleList;
			view.setParam("第一フェーズ", "最終ランキング: 12345678位 12組", 
				"開催日時: 2013/12/30 01:00 ～ 2013/12/31 23:59", i&1);
			recordListSchedule.AddRecord( view.gameObject );
		}
		
		recordListSchedule.ReqDispIn();
	}
}
