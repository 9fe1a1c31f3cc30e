/*
 * Builds the raid result screen. RunInit flattens the award lists into merged rows and fills a
 * scrolling RecordList with a header row before each award group, followed by its item rows. It
 * then sets the raid's enemy image, the title and the start/end time digits. ChangeScene plays the
 * window and title tweens and turns off the window's non-mask colliders, which OnTweenEnd turns
 * back on, so input stays off while a tween plays. LateUpdate grays out the scroll buttons at the
 * ends of the list, and RunInit must finish before ChangeScene(0), which uses the record list it
 * creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
class RaidResultMenu : MonoBehaviour , IMenuDisp
{
	internal static readonly string PREFAB_NAME = "Menu/Common/RaidResult/RaidResultMenu";

	/// <summary>
	/// One merged result row: a display name, a summed count and the item it shows; amount starts
	/// at 1 and is replaced by the system item's amount when there is one.
	/// </summary>
	internal sealed class RecordItemData
	{
		internal string awardName;
		internal int num;
		internal int amount;
		internal ItemData data;
	}

	//Prefab
	[SerializeField] private RaidResultRecordItem raidResultRecordItemPrefab;
	[SerializeField] private MenuTween titleTween;
	[SerializeField] private MenuTween windowTween;
	[SerializeField] private GameObject recordListParent;

	[Serializable]
	internal sealed class SceneExternData
	{
		[SerializeField] internal int sceneIndex;
		[SerializeField] internal GameObject before;
		[SerializeField] internal GameObject after;
	}

	[Serializable]
	internal sealed class SpriteTimeData
	{
		[SerializeField] internal UISprite month0;
		[SerializeField] internal UISprite month1;
		[SerializeField] internal UISprite day0;
		[SerializeField] internal UISprite day1;
		[SerializeField] internal UISprite hour0;
		[SerializeField] internal UISprite hour1;
		[SerializeField] internal UISprite minute0;
		[SerializeField] internal UISprite minute1;
	}
	/// <summary>
	/// Index 0 holds the digits of the raid start time and index 1 those of the end time, so
	/// RunInit needs at least two entries here.
	/// </summary>
	[SerializeField] private SpriteTimeData[] spriteTimes;

	[SerializeField] private GameObject buttonUp;
	[SerializeField] private GameObject buttonDown;

	[SerializeField] private UILabel labelTopTitle;
	[SerializeField] private UILabel labelEnemyName;

	[SerializeField] private EnemyImageSetter enemyImage;

	//Member
	private enum SceneIndex
	{
		Result = 0,
		ResultOut,
		Num
	};

	/// <summary>
	/// Current SceneIndex value as an int, advanced by OnEventNextScene.
	/// </summary>
	private int sceneIndex;

	private RecordList recordList;

	internal static RaidResultMenu Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<RaidResultMenu>(parent, PREFAB_NAME);
	}

	internal delegate void CloseButtonCallBack();
	internal event CloseButtonCallBack closeButtonCallBack;

	/// <summary>
	/// Entries merge when both award name and item id match, adding their counts; two such entries
	/// with counts 2 and 3 give one row of 5. A null list gives an empty record list and falls back
	/// to the first raid in the database.
	/// </summary>
	internal IEnumerator RunInit(List<ReceiveRaidAwardData> itemList)
	{
		Debug.Log("RaidResultMenu.RunInit() S");

		//レコードリスト生成
		recordList = RecordList.Create(recordListParent.gameObject);

		List<RecordItemData>	mergeData = new List<RecordItemData>();

		if(itemList != null)
		{
			for(int p = 0; p < itemList.Count; ++p)
			{
				for(int i = 0; i < itemList[p].user_delivery_items.Count; ++i)
				{
					RecordItemData		insiteData = new RecordItemData();
					DeliveryItemData	deliveryItem = itemList[p].user_delivery_items[i];
					insiteData.awardName = deliveryItem.description;
					insiteData.num = deliveryItem.ownedCommonData.Count;
					insiteData.data = deliveryItem.ownedCommonData.ItemData;
					insiteData.amount = 1;
					if(deliveryItem.user_system_item != null)
					{
						insiteData.amount = (int)deliveryItem.user_system_item.amount;
					}

					// The linear search keeps rows in first-seen order; the loop below emits a
					// header whenever a row's award name differs from the previous row's.
					bool blPlus = false;
					foreach(RecordItemData Idata in mergeData)
					{
						if(Idata.awardName == insiteData.awardName &&  Idata.data.id == insiteData.data.id)
						{
							blPlus = true;
							Idata.num += insiteData.num;
							break;
						}
					}

					if(!blPlus)
					{
						mergeData.Add(insiteData);
					}
				}
			}
		}
		
		recordList.InitInside
		(
			gameObject,
			null,
			50.0f,
			new Rect( -50.0f, 270.0f, 702.0f, 140.0f),
			new Rect( 194.0f, 310.0f , 11.0f, 100.0f )
		);
		recordList.gameObject.SetActive(true);

		string		preAward = string.Empty;
		// Each change of award name emits a header row and then steps i back, so the same entry is
		// visited again as an item row; rows A:x, A:y, B:z give header A, x, y, header B, z.
		for(int i = 0; i < mergeData.Count; ++i)
		{
			bool blNext = false;
			//リストアイテム生成
			RaidResultRecordItem oss = Utility.Instantiate<RaidResultRecordItem>(null, raidResultRecordItemPrefab.gameObject);
			Utility.SetLayerRecursively(oss.gameObject, gameObject.layer);//UI
			oss.gameObject.SetActive(true);

			if(preAward != mergeData[i].awardName)
			{
				oss.Init(mergeData[i].awardName);

				blNext = true;
			}
			else
			{
				//初期化(簡易)
				oss.Init( mergeData[i].data, mergeData[i].num, mergeData[i].data.name);
			}

			//レコードリストに登録
			recordList.AddRecord(oss);

			preAward = mergeData[i].awardName;
			if(blNext)
			{
				// Re-runs this index: preAward now equals its name, so the next pass takes the
				// item branch.
				--i;

			}
		}

		recordList.ReqScroll(0.0f, 0.0f);
		// Waits one frame after the scroll reset before filling in the raid details.
		yield return 0;

		RaidData raidData;
		// Only the first award's raid_id picks the raid shown.
		if(itemList != null && itemList.Count > 0)
		{
			raidData = Database<RaidDatabase, RaidData>.Get(itemList[0].raid_id);
		}
		else
		{
			raidData = Database<RaidDatabase, RaidData>.AllDataToArray[0];
		}
		enemyImage.ReqSet(raidData, true);
		labelTopTitle.text = MenuUtility.GetText("C_MENU_HOME_RAID_RESULT_TOP_TITLE",raidData.name);
		labelEnemyName.text = raidData.raid_enemy_name;

		//時刻に反映
		DateTime[] dayTimes = new DateTime[2];
		dayTimes[0] = raidData.startAt;
		dayTimes[1] = raidData.endAt;
		// Each field is split into tens and ones digits, each picked as a "Time" sprite; 09:05
		// gives hour1 Time0, hour0 Time9, minute1 Time0, minute0 Time5.
		for(int i = 0; i < 2; ++i)
		{
			spriteTimes[i].month1.spriteName = "Time" + (dayTimes[i].Month / 10) % 10;
			spriteTimes[i].month0.spriteName = "Time" + (dayTimes[i].Month / 1) % 10;
			spriteTimes[i].day1.spriteName = "Time" + (dayTimes[i].Day / 10) % 10;
			spriteTimes[i].day0.spriteName = "Time" + (dayTimes[i].Day / 1) % 10;
			spriteTimes[i].hour1.spriteName = "Time" + (dayTimes[i].Hour / 10) % 10;
			spriteTimes[i].hour0.spriteName = "Time" + (dayTimes[i].Hour / 1) % 10;
			spriteTimes[i].minute1.spriteName = "Time" + (dayTimes[i].Minute / 10) % 10;
			spriteTimes[i].minute0.spriteName = "Time" + (dayTimes[i].Minute / 1) % 10;
		}


		Debug.Log("RaidResultMenu.RunInit() E");
		yield break;
	}

	internal IEnumerator RunEnd()
	{
		yield break;
	}

	/// <summary>
	/// Every show and hide overload ends in ReqDisp(bool, float); showing switches to the Result
	/// scene, while a hide request changes nothing here.
	/// </summary>
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0.0f);
	}
	public void ReqDisp(bool blIn, float addDelay)
	{
		Debug.Log("RaidResultMenu.ReqDisp() S in:" + blIn);

		if(blIn)
		{
			ChangeScene(0);
		}
		else
		{
		}

		Debug.Log("RaidResultMenu.ReqDisp() E");
	}
	public void ReqDispIn()
	{
		ReqDisp(true, 0.0f);
	}
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}
	public void ReqDispOut()
	{
		ReqDisp(false, 0.0f);
	}
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}
	public bool IsDispInEnd()
	{
		return false;
	}
	
	public bool IsDispOutEnd()
	{
		return false;
	}

	//========================================================================
	//
	//イベント
	//
	//========================================================================
	public void ChangeScene(int index)
	{
		// Result (0) plays the show tweens and shows the record list; any other index plays the
		// hide tweens.
		sceneIndex = index;

		if(index == (int)SceneIndex.Result)
		{
			windowTween.ReqDispIn();
			titleTween.ReqDispIn();

			recordList.ReqDisp(true);
		}
		else
		{
			windowTween.ReqDispOut();
			titleTween.ReqDispOut();
		}

		// Colliders whose object name contains Mask stay as they are; all others stay off until
		// OnTweenEnd enables them again, so the window's buttons do not respond during the
		// transition.
		BoxCollider[] boxes = windowTween.gameObject.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider box in boxes)
		{
			if(box.gameObject.name.IndexOf("Mask") >= 0)
			{
				continue;
			}
			box.enabled = false;
		}
		
	}
	/// <summary>
	/// Runs every frame once RunInit has created recordList. At or past a scroll limit, that
	/// button's collider is disabled and its first child sprite grayed; otherwise the collider is
	/// enabled and the sprite is white.
	/// </summary>
	internal void LateUpdate()
	{
		if(recordList == null)
		{
			return;
		}

		if(recordList.ScrollPos <= recordList.ScrollMin)
		{
			buttonUp.GetComponent<BoxCollider>().enabled = false;
			buttonUp.transform.GetChild(0).GetComponent<UISprite>().color = Color.gray;
		}
		else
		{
			buttonUp.GetComponent<BoxCollider>().enabled = true;
			buttonUp.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
		}

		if(recordList.ScrollPos >= recordList.ScrollMax)
		{
			buttonDown.GetComponent<BoxCollider>().enabled = false;
			buttonDown.transform.GetChild(0).GetComponent<UISprite>().color = Color.gray;
		}
		else
		{
			buttonDown.GetComponent<BoxCollider>().enabled = true;
			buttonDown.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
		}

	}

	public void OnScrollUp()
	{
		// Each press scrolls 50 units over 0.2 seconds; LateUpdate turns the button off once the
		// limit is reached.
		recordList.ReqScroll(recordList.ScrollPos-50.0f, 0.2f);
	}
	public void OnScrollDown()
	{
		recordList.ReqScroll(recordList.ScrollPos+50.0f, 0.2f);
	}

	public void OnEventNextScene()
	{
		Debug.Log("ClassAward.OnEventNextScene() S");

		// With Num at 2, the only step is Result to ResultOut; at ResultOut the call does nothing.
		if( ( sceneIndex + 1 ) < (int)SceneIndex.Num )
		{
			ChangeScene(sceneIndex + 1);
		}

		Debug.Log("ClassAward.OnEventNextScene() E");
	}

	/// <summary>
	/// Counterpart of ChangeScene's collider loop, with the same Mask exception.
	/// </summary>
	public void OnTweenEnd()
	{
		BoxCollider[] boxes = windowTween.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider box in boxes)
		{
			if(box.gameObject.name.IndexOf("Mask") >= 0)
			{
				continue;
			}
			box.enabled = true;
		}	
	}

	public void OnClosed()
	{
		// The null check is needed because invoking an event with no subscribers throws.
		if(closeButtonCallBack != null)
		{
			closeButtonCallBack();
		}
	}

}
