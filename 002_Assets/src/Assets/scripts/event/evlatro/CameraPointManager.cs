/*
 * Places the player and camera when an event scene starts, then switches which camera points,
 * triggers and icon markers are active as the player moves between points. Init looks for a
 * StartSetting whose beforeContent matches the previous content id, then the current content's
 * type name, then falls back to nowContentStartSettng. RunStartSetting puts the player at the
 * entry's waypoint, aligns the joystick yaw and starts that camera with skip forced on. A camera
 * point that starts with this manager assigned and isSwitchCameraPoint true calls
 * SwitchCameraPoint. That call stops the previous point and uses the settings entry keyed by the
 * new point to show its listed neighbours and icon points and hide the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class CameraPointManager : MonoBehaviour
{
    [SerializeField]
    public List<EvlatroEventIconPoint> iconPoints;

    [SerializeField]
    public UIPanelAlphaFade markerPanel;

	[SerializeField]
	public StartSetting nowContentStartSettng;

	//最初に使われるCameraPointConstrollerを保持する
	[SerializeField]
	public List<Contenar> settings = new List<Contenar>();

	//各CameraPointで開始する可能性がある物のデータを保持する
	[SerializeField]
	public List<StartSetting> startSettng = new List<StartSetting>();

	//現在有効なCameraPointSetting
	public CameraPointSetting nowCameraPoint { get; private set; }

    public StartSetting startSetting { get; private set; }

	public bool isStart { get; private set; }

	public void Init()
	{
		// Stops every running iTween before the start camera is applied.
		iTween.Stop();

		if (startSettng != null)
		{
			Debug.Log("ContentManager.PrevContentId:" + ContentManager.PrevContentId);
			// Find returns null when nothing matches, and RunStartSetting returns false for null,
			// which moves on to the next fallback.
			StartSetting setting = startSettng.Find(obj => ContentManager.PrevContentId == obj.beforeContent);

			if (!RunStartSetting(setting))
			{
				Debug.Log("ContentManager.NowContent:" + ContentManager.NowContent);
				if (ContentManager.NowContent != null)
				{
					Debug.Log("NowContent:" + ContentManager.NowContent.GetType().Name);
					string name = ContentManager.NowContent.GetType().Name;
					// Matches the class name of the current content, so an entry's beforeContent
					// can name a content type as well as a previous content id.
					setting = startSettng.Find(obj => name == obj.beforeContent);
				}

				// Short-circuits: nowContentStartSettng is tried only if the type-name match
				// fails, and the error is logged only when all three lookups fail.
				if (!RunStartSetting(setting) && !RunStartSetting(nowContentStartSettng))
				{
					Debug.LogError("don't set startsetting.");
				}
			}
		}

		// Set even when no start setting could be run.
		isStart = true;
	}

	/// <summary>
	/// Returns false only when the setting or its startCameraSetting is null; if the current
	/// content is not an EvlatroContent, the player is left alone but the camera still starts.
	/// </summary>
	bool RunStartSetting(StartSetting setting)
	{
		if (setting != null && setting.startCameraSetting != null)
		{
			EvlatroContent content = ContentManager.NowContent as EvlatroContent;
			if (content != null)
			{
				if (setting.startPosObj != null)
				{
					// Places the player 0.05 units above the waypoint.
					content.player.SetPos(setting.startPosObj.transform.position + new Vector3(0.0f, 0.05f, 0.0f));
					content.player.transform.rotation = setting.startPosObj.transform.rotation;
				}

				EvlatroPlayerJoystickMove joy = content.player.joystic;
				if (joy != null)
				{
					// Takes the player's yaw and keeps the joystick transform's own x and z
					// angles.
					Vector3 rot = joy.setting.transform.localRotation.eulerAngles;
					rot.y = content.player.transform.localRotation.eulerAngles.y;
					joy.setting.transform.localRotation = Quaternion.Euler(rot);

					if (content.cameraController != null)
						content.cameraController.resetRotate.rotation = rot;
				}
			}
			
			// StartCamera reads isSkip only in CameraAnimate, so forcing it here affects whatever
			// runs before StartCamera returns; the serialized value is then restored.
			bool isSkip = setting.startCameraSetting.isSkip;
			setting.startCameraSetting.isSkip = true;
			setting.startCameraSetting.StartCamera();
			setting.startCameraSetting.isSkip = isSkip;

			// Recorded here even if CameraAnimate already set it through SwitchCameraPoint.
			nowCameraPoint = setting.startCameraSetting;
            startSetting = setting;
			return true;
		}

		return false;
	}

	public void SwitchCameraPoint(CameraPointSetting setting)
	{
		// If the same point is started again, it is stopped here before restarting.
		if (nowCameraPoint != null)
		{
			nowCameraPoint.Stop();
		}

		if (GlobalDefinition.ENABLE_DEBUG)
		{
			GameObject obj = GameObject.Find("DebugScreen");
			if (obj != null && obj.GetComponent<EvlatroDebugScreen>() != null)
			{
				obj.GetComponent<EvlatroDebugScreen>().AddLog("SwitchCameraPoint:" + setting.name + "\n");
			}
		}

		//セッティング情報下に保持。
		Contenar keySetting = settings.Find(obj => obj.keySetting == setting);

		// Turns off the new point's own triggers.
		if (keySetting.keySetting.triggers != null)
		{
			foreach (CameraPointTrigger trigger in keySetting.keySetting.triggers)
			{
				trigger.gameObject.SetActive(false);
			}
		}

		foreach (Contenar it in settings)
		{
			if (it == keySetting)
				continue;

			// Another point stays visible only if the new point's entry lists it in
			// enableCameraPoints.
			Enables target = keySetting.enableCameraPoints.Find(obj => it.keySetting == obj.setting);
			if (target != null)
			{
				//表示する
				target.setting.gameObject.SetActive(true);

				//triggerは全てオンに
				if (target.triggers != null)
				{
					foreach (CameraPointTrigger trigger in target.triggers)
					{
						trigger.gameObject.SetActive(true);
					}
				}

				// For points that use LOOK, look-stop triggers found under that point are switched
				// back on.
				if ((target.setting.useType & (1 << (int)CameraPointSetting.USE_TYPE.LOOK)) != 0)
				{
					CameraPointLookStopTrigger[] ls = target.setting.GetComponentsInChildren<CameraPointLookStopTrigger>();
					foreach (CameraPointLookStopTrigger l in ls)
					{
						l.gameObject.SetActive(true);
					}
				}
			}
			else
			{
				//非表示にする
				Utility.SetActiveWithChildren(it.keySetting.gameObject, false);
			}
		}


		foreach (EvlatroEventIconPoint it in iconPoints)
		{
			// An icon point is shown only if the new point's entry lists it.
			EvlatroEventIconPoint target = keySetting.enableIconPoints.Find(obj => it == obj);
			if (target != null)
			{
				//表示する
				it.gameObject.SetActive(true);
			}
			else
			{
				//非表示にする
				it.gameObject.SetActive(false);
			}
		}

		//カメラを入れ替える
		nowCameraPoint = setting;
	}

	//それぞれのカメラチェンジトリガーから参照されるクラス
	[System.Serializable]
	public class Enables : System.IComparable
	{

		[SerializeField]
		public string name;

        //CameraPointObject
        [SerializeField]
		public CameraPointSetting setting;

        [SerializeField]
		public List<CameraPointTrigger> triggers = new List<CameraPointTrigger>();

        /// <summary>
        /// Compares the referenced points' names with String.Compare, which lets a list of these be
        /// sorted by point name.
        /// </summary>
        public int CompareTo(object obj)
		{
			Enables other = (Enables)obj;
			return System.String.Compare(setting.name, other.setting.name);
		}
	}

	[System.Serializable]
	public class Contenar : System.IComparable
	{

		[SerializeField]
		public string name;

		[SerializeField]
		public CameraPointSetting keySetting;
        
        //現在有効なキーとなっているCameraPoint
        [SerializeField]
		public List<Enables> enableCameraPoints = new List<Enables>();

		[SerializeField]
        public List<EvlatroEventIconPoint> enableIconPoints = new List<EvlatroEventIconPoint>();


        /// <summary>
        /// Sorts entries by the name of their key point.
        /// </summary>
        public int CompareTo(object obj)
		{
			Contenar other = (Contenar)obj;
			return System.String.Compare(keySetting.name, other.keySetting.name);
		}
	}

	[System.Serializable]
	public class StartSetting : System.IComparable
	{
		[SerializeField]
		public string beforeContent;
		/// <summary>
		/// Required: an entry with no start camera is skipped by RunStartSetting.
		/// </summary>
		[SerializeField]
		public CameraPointSetting startCameraSetting;
		/// <summary>
		/// Optional: when null, the player's position and rotation are not changed.
		/// </summary>
		[SerializeField]
		public RAIN.Path.Waypoint startPosObj;

		/// <summary>
		/// Orders start settings by beforeContent.
		/// </summary>
		public int CompareTo(object obj)
		{
			StartSetting setting = (StartSetting)obj;

			return System.String.Compare(beforeContent, setting.beforeContent);
		}
	}

}
