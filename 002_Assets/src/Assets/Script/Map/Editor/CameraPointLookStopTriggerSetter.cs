/*
 * Removes its own component as soon as Awake runs.
 */
using UnityEngine;

/// <summary> カメラをめっちゃ見やすくしたい </summary>
public class CameraPointLookStopTriggerSetter : MonoBehaviour
{
	[SerializeField]
	private CameraPointLookStopTrigger trigger = null;

	internal void Awake()
	{
		Destroy( this );
	}

}
