/*
 * Debug toggles for a home scene: a slow camera spin, cycling through map objects, and switching a
 * light found by name, with a button sprite mirroring the light's state.
 */
using UnityEngine;

public class HomeContentDebug : MonoBehaviour
{
	[SerializeField] Transform[] maps;
	void Start ()
	{
		// Keeps the starting rotation so that stopping the spin can restore it.
		cameraRot = mainCamera == null ? Camera.main.transform.localRotation : mainCamera.localRotation;

		OnDebugMainLight();
	}

	[SerializeField] Transform mainCamera;

	Quaternion cameraRot;

	bool isRot = false;

	GameObject mainLight;

	void FixedUpdate()
	{
		if(isRot)
		{
			var target = mainCamera == null ? Camera.main.transform : mainCamera.transform;
			var rot = target.localRotation;
			// Adds -0.1 degrees of yaw per physics step.
			rot *= Quaternion.Euler(0f, -0.1f, 0f);

			target.localRotation = rot;
		}
	}

	void OnDebugRot()
	{
		isRot = !isRot;

		if(!isRot)
		{
			if(mainCamera == null)
				Camera.main.transform.localRotation = cameraRot;
			else
				mainCamera.localRotation = cameraRot;
		}
	}

	int index = 0;
	void OnDebugMap()
	{
		// Wraps to the first map after the last, so with three maps index 2 goes to 0.
		int nextIndex = (index + 1) % maps.Length;
		maps[nextIndex].gameObject.SetActive(true);
		maps[index].gameObject.SetActive(false);
		index = nextIndex;
	}

	void OnDebugMainLight()
	{
		// The light is looked up once and cached, and if none is found the toggle does nothing.
		if(mainLight == null) 
		{
			mainLight = GameObject.Find("main_light");
			if(mainLight == null)
				return;
		}

		mainLight.SetActive(!mainLight.activeSelf);
		normalmapButton.fillCenter = mainLight.activeSelf;
	}

	[SerializeField] UISlicedSprite normalmapButton;
}
