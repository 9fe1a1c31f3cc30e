/*
 * Holds a reference to a camera point in endSetting; it has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class CameraPointSetting_EventEnd : MonoBehaviour {

	public CameraPointSetting endSetting;
}
