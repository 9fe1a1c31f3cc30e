/*
 * Turns touch input on the UI layer into camera control. Two fingers pinch-zoom, a drag orbits the
 * camera, a press spawns a touch effect at the finger, and a double tap can press the dodge
 * button. While two or more touches are down, pinching blocks orbiting in OnDrag. In any frame
 * with fewer touches, the pinch state resets and the camera's auto mode is switched on.
 */
using UnityEngine;

class UICameraController : MonoBehaviour
{

    MissionController controller;
    internal MissionCamera missionCamera;
    internal bool pinching = false;
    Vector2 touchPos0;
    Vector2 touchPos1;
    float distance = 0.0f;
    float lastDistance = 0.0f;
    GameObject touchEffectPrefab;

	void Start()
	{
        controller = MissionController.Instance;
        missionCamera = MissionCamera.Instance;

        touchEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/Touch00") as GameObject;
    }

	void Update()
	{
        if (Input.touchCount >= 2)
        {
            pinching = true;
            touchPos0 = Input.GetTouch(0).position;
            touchPos1 = Input.GetTouch(1).position;
            distance = Vector2.Distance(touchPos0, touchPos1);
            // lastDistance is 0 on the first pinch frame, so zoom starts only once there is an
            // earlier distance to compare. For example, fingers moving from 200 to 230 pixels
            // apart pass +30 to ZoomInOut.
            if (lastDistance != 0)
            {
                missionCamera.ZoomInOut(distance - lastDistance);
            }
            lastDistance = distance;
        }
        else
        {
            pinching = false;
            distance = 0.0f;
            lastDistance = 0.0f;
            missionCamera.autoCamereaOn = true;
        }
    }

	void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Reads touch 0, so it expects an active touch when the press arrives.
            Vector3 pos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            Debug.Log(pos);
            Camera cameraGUI = controller.guiCamera;
            pos = cameraGUI.ScreenToWorldPoint(pos);
            Debug.Log(pos);

            // The prefab was loaded once in Start, and each press creates a new instance of it.
            var effectObj = Instantiate(touchEffectPrefab, pos, Quaternion.identity) as GameObject;
            effectObj.transform.parent = controller.uiParent;
            // Setting local scale to one after re-parenting undoes any scale change caused by the
            // parent switch.
            effectObj.transform.localScale = Vector3.one;
        }
	}
	
	
	void OnDrag(Vector2 delta)
	{
		if (!pinching)
        {
            if (MissionController.Instance.raidMission)
            {
                // In raids a drag turns the auto camera off. Update sets it back on in any frame
                // with fewer than two touches.
                missionCamera.autoCamereaOn = false;
            }
            missionCamera.Orbit(delta.x, delta.y);
        }
	}

    /// <summary>
    /// ダブルタップした場合に呼ばれます
    /// </summary>
    void OnDoubleClick()
    {
        // Dodge on double tap requires the DODGE_DOUBLE_TAP_ENABLE constant to be 1 and a dodge
        // button to exist.
        if(Database<GameConstantDatabase,GameConstantData>.Get("DODGE_DOUBLE_TAP_ENABLE").IntValue == 1 && MissionController.Instance.dodgeButton != null)
        {
            MissionController.Instance.dodgeButton.OnPress(true);
        }
    }
}
