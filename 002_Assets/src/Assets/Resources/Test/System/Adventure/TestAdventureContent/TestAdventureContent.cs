/*
 * A debug screen for browsing and playing adventure events. Start waits for AdventureManager,
 * loads the default map and splits each EventType's events into groups of up to 50. Three toggles
 * (event menu, map list, group list) share one draggable panel, grid and button list, and flags
 * keep just one of them open at a time. Each Show method fills the grid with buttons whose click
 * is sent back to this object; each Hide method destroys them. Other handlers cycle the event
 * type, switch the user's sex and change the debug cour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

internal sealed class TestAdventureContent : StandardContentAdapterForNGUI
{
	[ObfuscationAttribute(Exclude = true)]
	internal static readonly bool INTERNAL_RESOURCE = true;
	[ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Test/System/Adventure/TestAdventureContent/TestAdventureContent";

	/// <summary>
	/// Size of one event group. For example, 120 events of one type become groups 0, 1 and 2
	/// holding 50, 50 and 20 events.
	/// </summary>
	private static readonly int eventGroupCountMax = 50;
	
	[SerializeField]
	private UIDragPanelContentsLimit buttonPrefab;
	[SerializeField]
	private UIDraggablePanel menuPanel;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UILabel uiListButtonLabel;
	[SerializeField]
	private ContentAllSetter contentAllSetter2D;
	[SerializeField]
	private ContentAllSetter contentAllSetter3D;
	[SerializeField]
	private UILabel typeLabel;
	[SerializeField]
	private UILabel groupLabel;
	[SerializeField]
	private UILabel sexLabel;
	[SerializeField]
	private UILabel courLabel;
	[DatabasePopupAttribute("field_maps","key")]
	public string mapkey = "sch04_06";
	/// <summary>
	/// Index into eventList[eventType] that ShowMenu reads, so it must be a valid group index for
	/// the current type. OnType resets it to 0 because group counts differ per type.
	/// </summary>
	public int groupNo = 0;
	/// <summary>
	/// At most one of these three flags is true: each toggle handler returns early while another
	/// list is open, since all lists fill the same grid and buttons.
	/// </summary>
	private bool isMenu = false;
	private bool isMap = false;
	private bool isGroup = false;
	/// <summary>
	/// The list shown last. A Show method resets the scroll bar to the top only when it opens a
	/// different list from the previous one, so reopening the same list keeps its position.
	/// </summary>
	private Button oldSelect = Button.Menu;
	/// <summary>
	/// Buttons created by the Show methods; DeleteMenuButton destroys and clears them.
	/// </summary>
	private List<GameObject> buttons = new List<GameObject>();
	/// <summary>
	/// For each event type, its groups in order, so each GroupData.no equals its index in the list.
	/// </summary>
	private Dictionary<EventType, List<GroupData>> eventList = new Dictionary<EventType, List<GroupData>>();
	private enum Button
	{
		Menu,
		Map,
		Group,
	}

	private class GroupData
	{
		internal int no;
		internal List<EventData> data;
	}
	
	internal EventType eventType = EventType.Main0;
	public string scenario;
	
	private IEnumerator Start()
	{
		// The rest of the setup runs only once AdventureManager.instance is set, polling once per
		// frame.
		while(AdventureManager.instance==null)
		{
			yield return null;
		}

		MapManager.Load(this.mapkey, contentAllSetter3D.gameObject, null);

		menuPanel.verticalScrollBar.gameObject.SetActive(false);
		menuPanel.gameObject.SetActive(false);
		
		this.typeLabel.text = this.eventType.ToString();
		
		EventType[] eventTypes = (EventType[])Enum.GetValues(typeof(EventType));
		
		// Every type gets an entry first, so later eventList[type] lookups find a key even for a
		// type with no events; that type's list stays empty.
		foreach(EventType type in eventTypes)
		{
			eventList.Add(type, new List<GroupData>());
		}
		
		foreach(EventType type in eventTypes)
		{
			List<EventData> list = EventDatabase.GetValues(type);
			
			GroupData groupData = null;
			
			for(int i=0, imax=list.Count; i<imax; i++)
			{
				// Opens a new group at i = 0, 50, 100 and so on. groupData is never null below,
				// because i = 0 always opens one.
				if((i % eventGroupCountMax)==0)
				{
					groupData = new GroupData();
					// Number of groups already added, which is this group's index.
					groupData.no = eventList[type].Count;
					groupData.data = new List<EventData>();
					
					eventList[type].Add(groupData);
				}
				
				groupData.data.Add(list[i]);
			}
		}

		this.groupLabel.text = "Group=0";

		if(GameManager.UserData.Value.sex == Sex.Man)
			this.sexLabel.text = "Sex:M";
		else
			this.sexLabel.text = "Sex:W";
	}
	
	private void OnMenu()
	{
		if(this.isMap)return;
		if(this.isGroup)return;
		
		if(!this.isMenu)
		{
			this.ShowMenu();
		}
		else
		{
			this.HideMenu();
		}
	}
	
	private void ShowMenu()
	{
		menuPanel.gameObject.SetActive(true);
		menuPanel.verticalScrollBar.gameObject.SetActive(true);
		
		// A type with no events has no groups here, so groupNo must be below this type's group
		// count.
		GroupData groupData = eventList[eventType][groupNo];
		
		foreach(EventData eventData in groupData.data)
		{
			GameObject button = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject);
			
			button.AddComponent<TestAdventureEventData>().eventData = eventData;
			
			UIDragPanelContentsLimit content = button.GetComponent<UIDragPanelContentsLimit>();
			content.draggablePanel = menuPanel;
			
			UILabel label = button.GetComponentInChildren<UILabel>();
			label.text = "[" + eventData.id + "] ";
			if(eventType == EventType.Bonds0)
			{
				// For Bonds0 the third and fourth digits of the id are parsed as an NPC id. For
				// example, id 120345 gives "03", which is 3, and that NPC's short name goes before
				// the title.
				int npcId = int.Parse(eventData.id.ToString().Substring(2,2));
				NpcData npcData = NpcDatabase.Get(npcId);
				label.text += npcData.name_short + " ";
			}
			label.text += eventData.title;
			
			UIButtonMessage message = button.GetComponent<UIButtonMessage>();
			message.target = this.gameObject;
			// A click sends OnChangeMenu to this object with the button as argument. The
			// TestAdventureEventData added above carries the event back.
			message.functionName = "OnChangeMenu";
			
			buttons.Add(button);
		}
		
		grid.repositionNow = true;
		
		// Scrolls to the top only when switching here from the map or group list.
		if(oldSelect != Button.Menu)
			menuPanel.verticalScrollBar.value = 0f;
		
		this.contentAllSetter2D.Setup(grid.gameObject);
		
		this.isMenu = true;
		this.oldSelect = Button.Menu;
	}
	
	private void OnChangeMenu(GameObject target)
	{
		TestAdventureEventData eventData = target.GetComponent<TestAdventureEventData>();
		
		// Kept so OnEndEvent can log which scenario finished.
		this.scenario = eventData.eventData.title;
		this.uiListButtonLabel.text = this.scenario;
		
		// OnEndEvent is passed as the callback; the menu closes right after the event starts.
		AdventureManager.PlayEvent(eventData.eventData.id, OnEndEvent);
		
		this.HideMenu();
	}
	
	private void HideMenu()
	{
		this.DeleteMenuButton();

		menuPanel.verticalScrollBar.gameObject.SetActive(false);
		menuPanel.gameObject.SetActive(false);
		
		this.isMenu = false;
	}
	
	private void OnMap()
	{
		if(this.isMenu)return;
		if(this.isGroup)return;
		
		if(!this.isMap)
		{
			this.ShowMap();
		}
		else
		{
			this.HideMap();
		}
	}
	
	private void ShowMap()
	{
		menuPanel.gameObject.SetActive(true);
		menuPanel.verticalScrollBar.gameObject.SetActive(true);
		
		foreach(FieldMapData mapData in Database<FieldMapDatabase, FieldMapData>.AllData)
		{
			GameObject button = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject);
			
			UIDragPanelContentsLimit content = button.GetComponent<UIDragPanelContentsLimit>();
			content.draggablePanel = menuPanel;
			
			UILabel label = button.GetComponentInChildren<UILabel>();
			label.text = "[" + mapData.key + "] " + mapData.name;
			// The button name carries the map key, which OnChangeMap reads back.
			button.name = mapData.key;
			
			UIButtonMessage message = button.GetComponent<UIButtonMessage>();
			message.target = this.gameObject;
			message.functionName = "OnChangeMap";
			
			buttons.Add(button);
		}
		
		grid.repositionNow = true;
		
		if(oldSelect != Button.Map)
			menuPanel.verticalScrollBar.value = 0f;
		
		this.contentAllSetter2D.Setup(grid.gameObject);
		
		this.isMap = true;
		this.oldSelect = Button.Map;
	}
	
	private void OnChangeMap(GameObject target)
	{
		MapManager.Load(target.name, contentAllSetter3D.gameObject, null);
		
		this.HideMap();
	}
	
	private void HideMap()
	{
		this.DeleteMenuButton();

		menuPanel.verticalScrollBar.gameObject.SetActive(false);
		menuPanel.gameObject.SetActive(false);
		
		this.isMap = false;
	}
	
	private void OnGroup()
	{
		if(this.isMenu)return;
		if(this.isMap)return;
		
		if(!this.isGroup)
		{
			this.ShowGroup();
		}
		else
		{
			this.HideGroup();
		}
	}
	
	private void ShowGroup()
	{
		menuPanel.gameObject.SetActive(true);
		menuPanel.verticalScrollBar.gameObject.SetActive(true);
		
		int imax = eventList[eventType].Count;
		
		for(int i=0; i<imax; i++)
		{
			GameObject button = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject);
			
			UIDragPanelContentsLimit content = button.GetComponent<UIDragPanelContentsLimit>();
			content.draggablePanel = menuPanel;
			
			UILabel label = button.GetComponentInChildren<UILabel>();
			label.text = i.ToString() + " : ";
			// Each group is labelled by its index and its first event. Every group holds at least
			// one event, because a group is created only when an event is added.
			label.text += "[" + eventList[eventType][i].data[0].id + "] ";
			if(eventType == EventType.Bonds0)
			{
				int npcId = int.Parse(eventList[eventType][i].data[0].id.ToString().Substring(2,2));
				NpcData npcData = NpcDatabase.Get(npcId);
				label.text += npcData.name_short + " ";
			}
			label.text += eventList[eventType][i].data[0].title;
			
			// The name holds the group index, which OnChangeGroup parses back into groupNo.
			button.name = i.ToString();
			
			UIButtonMessage message = button.GetComponent<UIButtonMessage>();
			message.target = this.gameObject;
			message.functionName = "OnChangeGroup";
			
			buttons.Add(button);
		}
		
		grid.repositionNow = true;
		
		if(oldSelect != Button.Group)
			menuPanel.verticalScrollBar.value = 0f;

		this.oldSelect = Button.Group;
		this.isGroup = true;
	}
	
	private void OnChangeGroup(GameObject target)
	{
		this.groupNo = int.Parse(target.name);
		this.groupLabel.text = "Group=" + this.groupNo;
		
		this.HideGroup();
	}
	
	private void HideGroup()
	{
		this.DeleteMenuButton();

		menuPanel.verticalScrollBar.gameObject.SetActive(false);
		menuPanel.gameObject.SetActive(false);
		
		this.isGroup = false;
	}

	private void DeleteMenuButton()
	{
		for(int i=0; i<buttons.Count; i++)
		{
			// DestroyImmediate removes each button at once rather than at the end of the frame.
			GameObject.DestroyImmediate(buttons[i]);
		}
		
		buttons.Clear();
	}
	
	private void OnTitle()
	{
		GameManager.GotoLogin();
	}

	private void OnType()
	{
		EventType[] types = (EventType[])Enum.GetValues(typeof(EventType));
		
		// Enum.GetValues returns values sorted by their underlying value, so a binary search finds
		// the current type. The next type is chosen, wrapping to the first after the last.
		int index = Array.BinarySearch(types, eventType);
		
		if(index+1 < types.Length)
		{
			eventType = types[index + 1];
		}
		else
		{
			eventType = types[0];
		}
		
		this.typeLabel.text = this.eventType.ToString();

		// Closes whichever list is open without its Hide method, so all three flags are cleared
		// below.
		this.DeleteMenuButton();
		this.menuPanel.verticalScrollBar.gameObject.SetActive(false);
		this.menuPanel.gameObject.SetActive(false);
		this.groupNo = 0;
		this.groupLabel.text = "Group=" + this.groupNo;

		grid.repositionNow = true;

		this.isMenu = 
		this.isMap = 
		this.isGroup = 
		false;
	}
	
	private void OnSex()
	{
		Sex sex;
		if(GameManager.UserData.Value.sex == Sex.Man)
			sex = Sex.Woman;
		else
			sex = Sex.Man;

		// UserData is replaced by a new instance built from the current one plus the flipped sex.
		// The label is then set from that new value.
		GameManager.UserData.Value = new UserData(GameManager.UserData.Value, sex);
		
		if(sex == Sex.Man)
			this.sexLabel.text = "Sex:M";
		else
			this.sexLabel.text = "Sex:W";
	}
	
	private void OnCharCour()
	{
		// Toggles between two cours. Using GameCour 3 as an example: null becomes 3, 3 becomes 2,
		// and 2 becomes 3 again.
		if((GameManager.DebugCreatedCour==null) || (GameManager.DebugCreatedCour != GameManager.GameCour))
		{
			GameManager.DebugCreatedCour = GameManager.GameCour;
		}
		else
		{
			GameManager.DebugCreatedCour = GameManager.GameCour - 1;
		}
		
		// DebugCreatedCour is nullable; by this point it was just assigned, so Value is set.
		this.courLabel.text = "Cour" + GameManager.DebugCreatedCour.Value;
	}
	
	private void OnEndEvent()
	{
		Debug.Log("end " + this.scenario);
	}
}

/// <summary>
/// Attached to each event button so OnChangeMenu can get the clicked event back from the
/// GameObject.
/// </summary>
internal class TestAdventureEventData : MonoBehaviour
{
	internal EventData eventData;
}

/// <summary>
/// Holders like TestAdventureEventData, each keeping one sound or voice record on a GameObject.
/// </summary>
internal class TestSeData : MonoBehaviour
{
	internal SeData seData = null;
}

internal class TestBgmData : MonoBehaviour
{
	internal BgmData bgmData = null;
}

internal class TestPcVoiceData : MonoBehaviour
{
	internal PcVoiceData pcVoiceData = null;
}

internal class TestNpcVoiceData : MonoBehaviour
{
	internal NpcVoiceData npcVoiceData = null;
}

internal class TestPcRandomVoiceData : MonoBehaviour
{
	internal PcRandomVoiceData pcRandomVoiceData = null;
}

internal class TestNpcRandomVoiceData : MonoBehaviour
{
	internal NpcRandomVoiceData npcRandomVoiceData = null;
}
