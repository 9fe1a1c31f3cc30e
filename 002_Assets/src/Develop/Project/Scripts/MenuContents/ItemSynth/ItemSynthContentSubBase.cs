/*
 * Shared sub-screen base for item synthesis. RunInit creates a hidden child object once, used as a
 * holding place for records while they load, and RunEnd destroys it together with its children
 * before the base teardown. RunSynthDemo pauses the background effect, runs the synthesis demo
 * coroutine, waits until the demo stops and then restores the effect and control. The skip button
 * stops that stored coroutine and forces the demo to end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataMaster.Treasure;
using QuestPointType = DataMaster.Quest.QuestPointType;
using BonusType      = DataMaster.Quest.BonusType;
using QuestMissionRequire = DataMaster.Quest.QuestMissionRequire;

//テスト
using TipsDisplayType = MenuContentTips.DisplayType;

/*===============================================================================================*/
[System.Serializable]
internal class ItemSynthContentSubBase : MenuContentSubBase
{
	[SerializeField] private	GameObject			groupButtonSkip;

	/*=============================================================================================*/
	protected GameObject			groupRecordWaitingRoom;
	
	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());
		
		content.MenuBgSynthDemoCreate();
					
		//ロードまち格納場所生成
		if (groupRecordWaitingRoom == null) {
			// Created only once, inactive, under this object, so any records placed here stay
			// hidden.
			groupRecordWaitingRoom = Utility.NewGameObject(this.gameObject);
			groupRecordWaitingRoom.name = "Group (RecordWaitingRoom)";
			groupRecordWaitingRoom.SetActive(false);
		}
	}
	
	internal override IEnumerator RunEnd()
	{
		_Log.W("ItemSynthContentSubGenerate.RunEnd() S");
		// Children go first, then the container; the field is cleared so that a later RunInit
		// builds a new one.
		if (groupRecordWaitingRoom != null) {
			MenuUtility.DestroyAllChild(groupRecordWaitingRoom);
			MenuUtility.Destroy(groupRecordWaitingRoom);
			groupRecordWaitingRoom = null;
		}
		yield return StartCoroutine(base.RunEnd());
		_Log.W("ItemSynthContentSubGenerate.RunEnd() E");
	}

	// 各表示のインアウト.
	public override void ReqDisp(bool blIn, float addDelay)
	{
		// These display overrides only pass through to the base class.
		base.ReqDisp(blIn, addDelay);
		return;
	}
	public override bool IsDispInEnd()
	{
		bool result = base.IsDispInEnd();
		return result;
	}
	public override bool IsDispOutEnd()
	{
		bool result = base.IsDispOutEnd();
		return result;
	}
	
	/// <summary>
	/// 合成演出
	/// </summary>
	/// <param name="demoType"></param>
	/// <param name="materialNum"></param>
	/// <param name="rarityCategory"></param>
	/// <param name="getCP"></param>
	/// <returns></returns>
	protected IEnumerator RunSynthDemo(MenuBgSynthDemo.DemoType demoType, int materialNum, RarityCategory rarityCategory, int getCP)
    {
        // The skip button is visible only while the demo runs.
        content.SetControl(true);
        groupButtonSkip.SetActive(true);
		
        // 背景演出を止める
        content.menuBg.SetEffect(false);

        // 背景のV演出スタート
        content.menuBgSynthDemo.Init();
        // The coroutine is kept in a field so that OnClickButtonSkip can stop it.
        this.coroutineRunDispSynthDemo = content.menuBgSynthDemo.RunSynthDemo(demoType, materialNum, rarityCategory, getCP);
		StartCoroutine(coroutineRunDispSynthDemo);
        // The loop ends once IsRunDemo is false, whether the demo finished or was skipped.
        while (content.menuBgSynthDemo.IsRunDemo) {
            yield return 0;
        }
        content.menuBgSynthDemo.End();
        groupButtonSkip.SetActive(false);

        // 背景演出を戻す
        content.menuBg.SetEffect(true);

        // One more frame passes before RetControl hands input back.
        yield return 0;
        
		content.RetControl();
    }

	private IEnumerator coroutineRunDispSynthDemo;
	/// <summary>
	/// Stopping the stored coroutine and then forcing the demo to end lets the wait loop in
	/// RunSynthDemo finish.
	/// </summary>
	private void OnClickButtonSkip() {
		if (coroutineRunDispSynthDemo != null) {
			StopCoroutine(coroutineRunDispSynthDemo);
			coroutineRunDispSynthDemo = null;
		}
		content.menuBgSynthDemo.RunDemoForcedEnd();
	}
}
