/*
 * When a collider tagged "Player Character" enters this trigger, sends OnCompleteLook to the
 * assigned camera point's game object; any other collider is ignored.
 */
using UnityEngine;

/// <summary> カメラをめっちゃ見やすくしたい </summary>
public class CameraPointLookStopTrigger : MonoBehaviour
{
	[SerializeField]
	private CameraPointSetting setting = null;

	public CameraPointSetting __setting
	{
		set { setting = value; }
	}

	public void OnTriggerEnter( Collider other )
	{
		if( other.tag != "Player Character" )
		{
			return;
		}

        setting.gameObject.SendMessage("OnCompleteLook");
    }

}
