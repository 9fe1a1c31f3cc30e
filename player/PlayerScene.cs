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
		DeviceWarningPrefab();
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

	/// <summary>An active object by name or path.</summary>
	internal static GameObject FindActive(string name)
	{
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
