/*
 * Turns a 3D arrow to follow the camera's yaw. Start builds the front, left and right rotations,
 * using Euler angles unless the matching switch keeps an inspector quaternion, and plays a scale
 * tween. Update blends from front toward a side rotation according to how far the camera's Y angle
 * is from 180. It also bobs the arrow along local Z, and hide shrinks it to zero before
 * deactivating it.
 */
using UnityEngine;

/// <summary> 矢印3D </summary>
class TutorialOpenSpaceArrow3D : MonoBehaviour
{
    [SerializeField]
    private iTweenSettingScale startTween;
    [SerializeField]
    private Vector3 front = new Vector3(320f, 0f , 0f);
    [SerializeField]
    private Vector3 left = new Vector3(359f, -90f, 90f);
    [SerializeField]
    private Vector3 right = new Vector3(359f, 90f, -90f);

    /// <summary>
    /// When a switch is true, Start keeps the inspector quaternion instead of converting the Euler
    /// vector.
    /// </summary>
    [SerializeField]
    private Quaternion front_Q;
    [SerializeField]
    private bool front_Q_switch;
    [SerializeField]
    private Quaternion left_Q;

    [SerializeField]
    private bool left_Q_switch;
    [SerializeField]
    private Quaternion right_Q;
    [SerializeField]
    private bool right_Q_switch;
    [SerializeField]
    private bool auto = true;
    [SerializeField]
    private Transform cameraTrans;
    [SerializeField]
    private Quaternion check;
    [SerializeField]
    private Vector3 cameraRotation;
    // Use this for initialization
    void Start()
    {
        if (!front_Q_switch)
        {
            front_Q = Quaternion.Euler(front);
        }
        if (!left_Q_switch)
        {
            left_Q = Quaternion.Euler(left);
        }
        if (!right_Q_switch)
        {
            right_Q = Quaternion.Euler(right);
        }

        startTween.ScaleTo();

    }

    /// <summary>
    /// Blends the four components linearly without normalizing. A factor of 0 returns from, and 1
    /// returns to.
    /// </summary>
    private Quaternion Qleap(Quaternion from, Quaternion to, float leapFactor)
    {
        Quaternion Q;
        Q.x = from.x * (1 - leapFactor) + to.x * leapFactor;
        Q.y = from.y * (1 - leapFactor) + to.y * leapFactor;
        Q.z = from.z * (1 - leapFactor) + to.z * leapFactor;
        Q.w = from.w * (1 - leapFactor) + to.w * leapFactor;
        return Q;

    }

    /// <summary>
    /// After the 0.3 s shrink, iTween calls ActiveOff by name.
    /// </summary>
    internal void hide()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.3f, "easeType", iTween.EaseType.easeInOutExpo, "oncomplete" ,"ActiveOff"));
    }

    private void ActiveOff()
    {
        this.gameObject.SetActive( false );
    }

    // Update is called once per frame
    void Update()
    {
        //後先で回転の値入れ替わってしまうので
        //一回退避してデバッグしていた値を避けます
        if (auto)
        {
            // With auto on, the current rotation is stored in check. With auto off, check is
            // reapplied every frame, so a value edited in the inspector holds.
            check = this.gameObject.transform.localRotation;
        }
        else
        {
            this.gameObject.transform.localRotation = check;
        }

        cameraRotation = cameraTrans.rotation.eulerAngles;


        //右向いて時計回り
        float leap;
        // A yaw below 179 blends toward right_Q: yaw 135 gives (180-135)/90 = 0.5, and yaw 0 gives
        // 2. Yaws between 179 and 181, other than exactly 180, keep the previous rotation.
        if (cameraRotation.y < 179 && auto)
        {
            leap = -(cameraTrans.eulerAngles.y - 180) / 90f;
            this.gameObject.transform.localRotation = Qleap(front_Q, right_Q, leap);
        }
        //真正面
        if (cameraRotation.y == 180 && auto)
        {
            // Exactly 180 uses Euler(front) directly, not front_Q.
            this.gameObject.transform.localRotation = Quaternion.Euler(front);
        }
        //左向いて反時計周り
        if (cameraRotation.y > 181 && auto)
        {
            // Yaw 225 gives (225-180)/90 = 0.5 toward left_Q.
            leap = (cameraTrans.eulerAngles.y - 180) / 90f;
            this.gameObject.transform.localRotation = Qleap(front_Q, left_Q, leap);
        }

        Vector3 pos = this.gameObject.transform.localPosition;
        // Local Z oscillates between 0.99 and 1.01, overwriting any other Z value every frame.
        pos.z = 1 + Mathf.Sin(Time.time * 2f) / 100f;
        this.gameObject.transform.localPosition = pos;

        

    }
}
