/*
 * A camera point that plays its tweens without changing the manager's active point.
 */
using UnityEngine;

[System.Serializable]
public class CameraPointSetting_EventStart : CameraPointSetting {

	public override bool isSwitchCameraPoint { get { return false; } }

}
