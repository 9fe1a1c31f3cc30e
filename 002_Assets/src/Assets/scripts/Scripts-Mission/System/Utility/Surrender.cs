/*
 * Controls the surrender button. SetEnable greys the button out and turns off its collider, and
 * OnTapped opens the interrupt window only while that collider is enabled. Leave is a coroutine:
 * after one second of real time, it turns off scene fog and requests a content change away from
 * the mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Surrender : MonoBehaviour
{
	[SerializeField]
	internal UISprite spriteBase;
    [SerializeField]
    internal BoxCollider boxCollider;

	void Awake()
	{}

    internal void SetEnable(bool value)
    {
        if (value == false)
        {
            spriteBase.color = Color.gray;
            boxCollider.enabled = false;
        }
        else
        {
            spriteBase.color = Color.white;
            boxCollider.enabled = true;
        }

    }

	internal void OnTapped()
	{
        if (boxCollider.enabled)
        {
            MissionController mission = MissionController.Instance;
            mission.StartInterruptWindow();
        }
	}

	internal IEnumerator Leave()
	{
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(1.0f));

        RenderSettings.fog = false;

        // Goes to mission select for non-raid missions, and for raids whose start data marks
        // missionRaid. Any other raid goes to RaidContent, including one whose start data or extra
        // data is null.
        if (!MissionController.Instance.raidMission || (MissionController.Instance.missionStartRecieveData != null && MissionController.Instance.missionStartRecieveData.raidExtraData != null && MissionController.Instance.missionStartRecieveData.raidExtraData.missionRaid))
        {
            ContentManager.ReqChangeContentFromClass(typeof(MissionSelectContent), null);
        }
        else
        {
            ContentManager.ReqChangeContentFromClass(typeof(RaidContent), null);
        }
		yield return true;
	}
}
