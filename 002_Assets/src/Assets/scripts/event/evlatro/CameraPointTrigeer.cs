/*
 * Starts its camera point when a collider tagged "Player Character" enters. In the editor outside
 * play mode, Update keeps the trigger at its waypoint's position.
 */
using UnityEngine;

public class CameraPointTrigger : MonoBehaviour {

	[SerializeField]
	private CameraPointSetting setting;

    [SerializeField]
    private RAIN.Path.Waypoint waypoint;

    /// <summary>
    /// Setter-only accessors for assigning the private serialized fields.
    /// </summary>
    public CameraPointSetting __setting { set { setting = value; } }
    public RAIN.Path.Waypoint __waypoint { set { waypoint = value; } }

    public void Update()
    {
        if (Application.isPlaying || waypoint == null)
            return;

        transform.position = waypoint.transform.position;
    }

	public void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player Character")
			return;

		setting.StartCamera();
    }
}
