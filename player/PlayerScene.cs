using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// What the Unity player does with the game's first scene: the scene holds one object, "Initializer",
/// whose inspector sets initialContent = "TitleContent" and the resident prefabs; loading the scene activates it.
/// Scenes are not written, so this builds that object; the engine stand-in's frame loop then runs the game.
/// </summary>
internal static class PlayerScene
{
	/// <summary>Points the game's server host at the given host (the stand-in on this machine by default).</summary>
	internal static void SetServerHost(string host)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", host);
	}

	/// <summary>Loads the first scene: the Initializer object with its inspector values, then activates it.</summary>
	internal static GameObject Load(string initialContent = "TitleContent")
	{
		var go = new GameObject("Initializer");
		go.SetActive(false);
		Initializer initializer = go.AddComponent<Initializer>();
		typeof(Initializer).GetField("initialContent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(initializer, initialContent);
		// 常駐させるプレハブ: the resident managers with no Initialize of their own (their Awake keeps the first one;
		// test contents started as the initial content wait for their instance), instantiated under ResidentRoot
		typeof(Initializer).GetField("residentPrefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(initializer, new GameObject[]
		{
			(GameObject)Resources.Load("MapManager", typeof(GameObject)),
			(GameObject)Resources.Load("AdventureManager", typeof(GameObject)),
			(GameObject)Resources.Load("AsyncTextureLoadManager", typeof(GameObject)),
		});
		MissionPrefab();
		MissionMapPrefab();
		HomeMenuPrefab();
		MenuContentMaps();
		DrumPickerPrefab();
		DeviceWarningPrefab();
		DeckMakeFilterPrefab();
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// The battle contents' prefabs hold the mission's objects that the code reaches by their static instance: the
	/// MissionController (with the RAIN agent it turns off; its missionContent the content), the managers beside it
	/// (AbilityManager, PlayerAndFriends, MissionEnemyManager, BreakingSightManager; a raid's RaidMissionController
	/// and RaidMissionAbility, its RaidMissionTimeoutMonitor and the opening raid's flag) the MissionCamera on its main camera and the fog setting. The prefabs are missing: their placeholders
	/// get these objects (the rest of them is grown as placeholders are).
	/// </summary>
	private static void MissionPrefab()
	{
		foreach (string path in new[] { SampleMissionContent.PREFAB_NAME, SampleRaidMissionContent.PREFAB_NAME, OpeningRaidMissionContent.PREFAB_NAME })
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			Transform controller = prefab.transform.Find("MissionController");
			controller.GetComponent<RAIN.Core.RAINAgent>();
			MissionController mission = controller.GetComponent<MissionController>();
			mission.missionContent = prefab;
			mission.mainCamera.GetComponent<MissionCamera>();
			// the battle's fog setting (the battle's fade-in finds it)
			prefab.transform.Find("ContentFogSetter").GetComponent<ContentFogSetter>();
			var managers = new List<Type> { typeof(AbilityManager), typeof(PlayerAndFriends), typeof(MissionEnemyManager), typeof(BreakingSightManager) };
			if (path != SampleMissionContent.PREFAB_NAME)
			{
				managers.Add(typeof(RaidMissionController));
				managers.Add(typeof(RaidMissionAbility));
				// the raid's time limit on the controller (TimeUpCheck gets it there); the opening raid's flag
				controller.GetComponent<RaidMissionTimeoutMonitor>();
				// the raid screen's time left and surrender button (found by their names)
				prefab.transform.Find("LeftTimeNumber").GetComponent<LeftTimeNumber>();
				mission.surrenderButton = prefab.transform.Find("Surrender Button").GetComponent<Surrender>();
				mission.openingRaidBattle = path == OpeningRaidMissionContent.PREFAB_NAME;
				if (mission.openingRaidBattle)
				{
					// the opening raid's player data (its prefab's DebugMissionData, found by FindObjectOfType): four ability
					// slots, Ultima (the button the opening raid finds by its name) and the attacks it preloads
					DebugMissionData data = prefab.transform.Find("DebugMissionData").GetComponent<DebugMissionData>();
					data.thePlayer.debugAbilitySlots = new[] { 51001, 50101, 50102, 50103 }
						.Select(id => new AbilityController.debugAbilitySlot { slot = new[] { id }, level = new[] { 1 } }).ToArray();
				}
			}
			foreach (Type manager in managers)
			{
				prefab.transform.Find(manager.Name).GetComponent(manager);
			}
		}
	}

	/// <summary>
	/// The mission map prefab (field_20001, the meadow of the missions' waves) holds a wave's battle area (LevelData):
	/// four walls 20 m from its middle, where the party starts; its combat zone's entrance, shown at the go sign, is a
	/// trigger box around the party's start point whose script starts the wave's battle as the player steps in.
	/// </summary>
	private static void MissionMapPrefab()
	{
		GameObject map = Resources.Load<GameObject>(FieldMapDatabase.RESOURCE_MODEL_ROOT + "/field_20001");
		LevelData level = map.transform.Find("LevelData").GetComponent<LevelData>();
		Transform[] walls = { level.northWall, level.southWall, level.eastWall, level.westWall };
		Vector3[] places = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left };
		for (int i = 0; i < walls.Length; i++)
		{
			walls[i].localPosition = places[i] * 20f;
			walls[i].GetComponent<BoxCollider>();
		}
		GameObject entrance = level.combatZoneEntrance.gameObject;
		entrance.SetActive(false);
		BoxCollider box = entrance.GetComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(6f, 4f, 6f);
		entrance.GetComponent<CombatZoneEntrance>();
	}

	/// <summary>
	/// The home menu prefab (HomeAdditionalContent): its fade player reports the fade's end to the menu (fadeEnd), the
	/// home menu's menu button group its move's end to the home menu (EndMove); the other menu's button base, which the other menu copies and shows once a listed feature, is a hidden icon sprite with a collider,
	/// a button message to the other menu and two scale tweens of itself, "ScaleIn" (to full size) and "ScaleOut" (to
	/// nothing), each reporting its end to the other menu's EndMove with the button.
	/// </summary>
	private static void HomeMenuPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>("Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContent");
		HomeAdditionalContent menu = prefab.GetComponent<HomeAdditionalContent>();
		menu.mFadePlayer.eventReceiver = prefab;
		menu.mFadePlayer.callWhenFinished = "fadeEnd";
		GameObject homeMenu = prefab.transform.Find("mHomeMenu").gameObject;
		homeMenu.transform.Find("menuButtonGroup").GetComponent<TweenPosSprite>().SetEndTarget(homeMenu);

		GameObject otherMenu = prefab.transform.Find("mOtherMenu").gameObject;
		GameObject button = otherMenu.transform.Find("bottunBase").gameObject;
		button.SetActive(false);
		button.transform.Find("icon").GetComponent<UISprite>();
		button.GetComponent<BoxCollider>();
		button.GetComponent<UIButtonMessage>().target = otherMenu;
		button.GetComponent<iTweenSettingScale>();
		if (button.GetComponents<iTweenSettingScale>().Length == 1)
		{
			button.AddComponent<iTweenSettingScale>();
		}
		iTweenSettingScale[] tweens = button.GetComponents<iTweenSettingScale>();
		foreach (iTweenSettingScale tween in tweens)
		{
			tween.key = tween == tweens[0] ? "ScaleIn" : "ScaleOut";
			tween.scale = tween == tweens[0] ? Vector3.one : Vector3.zero;
			tween.time = 0.2f;
			tween.tweenTarget = button;
			tween.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, otherMenu, "EndMove");
			tween.completeTargetParam = button;
		}
	}

	/// <summary>
	/// The background map (the inspector's mapKey) of the menu contents' prefabs that load one: the shop's (the friend
	/// list and the profile show the same room), the item box's, the raid rooms', the tutorial home's (the user's room), the mission result's (a classroom); the profile's part shows the summary first.
	/// </summary>
	private static void MenuContentMaps()
	{
		var maps = new Dictionary<Type, string>
		{
			{ typeof(ShopContent), "sho01_01" }, { typeof(FriendListContent), "sho01_01" }, { typeof(MyProfileContent), "sho01_01" },
			{ typeof(ItemBoxContent), "box01_01" }, { typeof(RaidContent), "rai01_01" }, { typeof(TutorialHomeContent), "hom01_01" },
			{ typeof(MissionResultContent), "sch02_01" },
		};
		foreach (Type content in maps.Keys)
		{
			string path = (string)content.GetField("PREFAB_NAME", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
			Component script = Resources.Load<GameObject>(path).GetComponent(content);
			for (Type t = content; t != null; t = t.BaseType)
			{
				FieldInfo mapKey = t.GetField("mapKey", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (mapKey != null && mapKey.FieldType == typeof(string))
				{
					mapKey.SetValue(script, maps[content]);
					break;
				}
			}
		}
		// the profile part shows the summary first
		Component sub = Resources.Load<GameObject>(ProfileAdditionalContent.PREFAB_NAME).transform.Find("subProfile").GetComponent<ProfileAdditionalContentSubProfile>();
		FieldInfo summary = sub.GetType().GetField("profileSummary", BindingFlags.Instance | BindingFlags.NonPublic);
		sub.GetType().GetField("profileCurrent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sub, summary.GetValue(sub));
		sub.GetType().GetField("profileCurrentType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sub, ProfileAdditionalContentSubProfile.Type.Summary);
	}

	/// <summary>
	/// The drum picker dialog prefab (amounts, class and level searches, contributions): each drum lists the digits 0-9,
	/// the class drums the classes 1-12.
	/// </summary>
	private static void DrumPickerPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(DrumPickerDialog.PREFAB_NAME);
		foreach (FieldInfo f in typeof(DrumPickerDialog).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(DrumPickerLabelNumber)))
		{
			var drum = (DrumPickerLabelNumber)f.GetValue(prefab.GetComponent<DrumPickerDialog>());
			drum.values = Enumerable.Range(f.Name.Contains("Class") ? 1 : 0, f.Name.Contains("Class") ? 12 : 10).Select(n => (float)n).ToArray();
		}
	}

	/// <summary>
	/// The title's device warning (NastyAlertDialog; this machine is no known device) has one button in its prefab,
	/// OK, that reports its result to the dialog. The prefab is missing: its placeholder gets that button
	/// ("tap buttonOk OnClick" closes the warning).
	/// </summary>
	private static void DeviceWarningPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(NastyAlertDialog.PREFAB_PATH);
		GameObject ok = prefab.transform.Find("buttonOk").gameObject;
		MenuButtonSetterSimple setter = ok.GetComponent<MenuButtonSetterSimple>();
		setter.ClickTarget = prefab;
		setter.ClickFunc = "OnButtonClick";
		ok.GetComponent<DialogResultHolder>().result = DialogButtonId.Ok.ToString();
	}

	/// <summary>
	/// The deck editor's filter dialog (DeckMakeDialogFilter) has one check box per filter (its Checkbox values up to
	/// Max), each a child of the dialog; its edit mode five ability chains that a tap opens.
	/// </summary>
	private static void DeckMakeFilterPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(DeckMakeAdditionalContent.PREFAB_PATH);
		DeckMakeDialogFilter filter = prefab.GetComponent<DeckMakeAdditionalContent>().filter;
		string[] names = Enum.GetNames(typeof(DeckMakeDialogFilter).GetNestedType("Checkbox", BindingFlags.NonPublic));
		var boxes = new UICheckbox[names.Length - 1];
		for (int i = 0; i < boxes.Length; i++)
		{
			boxes[i] = filter.transform.Find("checkBox" + names[i]).GetComponent<UICheckbox>();
		}
		typeof(DeckMakeDialogFilter).GetField("checkBoxArray", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(filter, boxes);
		// its edit mode shows one chain per deck slot (DECK_SLOT_CAPACITY, the last the auto abilities')
		object subEdit = typeof(DeckMakeAdditionalContent).GetField("subEdit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prefab.GetComponent<DeckMakeAdditionalContent>());
		FieldInfo chains = typeof(DeckMakeAdditionalContentSubEdit).GetField("chainOutside", BindingFlags.Instance | BindingFlags.NonPublic);
		chains.SetValue(subEdit, ((DeckMakeAbilityChainOutside[])chains.GetValue(subEdit)).Take(5).ToArray());
		// (a tap on a chain goes to the edit mode)
		foreach (DeckMakeAbilityChainOutside chain in (DeckMakeAbilityChainOutside[])chains.GetValue(subEdit))
		{
			typeof(DeckMakeAbilityChainOutside).GetField("clickEventTarget", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(chain, ((Component)subEdit).gameObject);
		}
	}

	/// <summary>
	/// A tap on a button: NGUI's button message sends the handler to the object that listens, with the button
	/// as argument. The message goes up from the button to the first object with a handler of that name,
	/// else to the open content.
	/// </summary>
	internal static bool Tap(string objectName, string handler)
	{
		GameObject button = FindActive(objectName);
		if (button == null)
		{
			return false;
		}
		for (Transform t = button.transform; t != null; t = t.parent)
		{
			if (HasHandler(t.gameObject, handler))
			{
				t.gameObject.SendMessage(handler, button, SendMessageOptions.DontRequireReceiver);
				return true;
			}
		}
		if (ContentManager.NowContent is Component content && HasHandler(content.gameObject, handler))
		{
			content.gameObject.SendMessage(handler, button, SendMessageOptions.DontRequireReceiver);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Text typed into an input: the keyboard fills the input (UIInput) of the object or of one below it, as the
	/// device keyboard does once the input's box opened it.
	/// </summary>
	internal static bool Type(string objectName, string text)
	{
		GameObject box = FindActive(objectName);
		UIInput input = box == null ? null : box.GetComponentInChildren<UIInput>(true);
		if (input == null)
		{
			return false;
		}
		input.value = text;
		return true;
	}

	private static bool HasHandler(GameObject go, string handler)
	{
		return go.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
	}

	/// <summary>An active object by name or path; "name#N" is the N-th active object of that name as show lists them.</summary>
	internal static GameObject FindActive(string name)
	{
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth) && nth > 0)
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
				.SelectMany(t => t.GetComponentsInChildren<Transform>(false)).Select(t => t.gameObject)
				.Where(g => g.name == name.Substring(0, hash)).Skip(nth - 1).FirstOrDefault();
		}
		GameObject found = GameObject.Find(name);
		if (found != null)
		{
			return found;
		}
		// an active one first, also one made at run time (a record cloned into a list) under the scene's roots
		GameObject active = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
			.SelectMany(t => t.GetComponentsInChildren<Transform>(false)).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
		if (active != null)
		{
			return active;
		}
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
	}

	/// <summary>The screen as text: the open content, then each active object with its label text or sprite name.</summary>
	internal static string Show()
	{
		var text = new StringBuilder();
		text.AppendLine("content: " + (ContentManager.IsExistInstance ? ContentManager.NowContentId : null));
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
		{
			Append(text, root, 0);
		}
		return text.ToString();
	}

	private static void Append(StringBuilder text, Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		text.Append(new string(' ', depth * 2)).Append(t.name);
		UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
		if (label != null)
		{
			text.Append(" label=\"").Append(label.text).Append('"');
		}
		UISprite sprite = t.GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null)
		{
			text.Append(" sprite=").Append(sprite.spriteName);
		}
		text.AppendLine();
		foreach (Transform child in t)
		{
			Append(text, child, depth + 1);
		}
	}
}
