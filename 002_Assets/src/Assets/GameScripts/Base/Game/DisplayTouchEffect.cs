/*
 * Plays a particle effect where each touch begins. Start fills in an unassigned camera from the
 * parent chain and an unassigned effect from the first child with a ParticleSystem, then stops and
 * clears it. Update sends every touch in the Began phase to Press, which restarts the one shared
 * effect at that touch's world position. When several touches begin in one frame, the effect ends
 * up at the last one.
 */
using UnityEngine;

internal sealed class DisplayTouchEffect : MonoBehaviour
{
    [SerializeField]
    private Camera cameraObj;

    [SerializeField]
    private ParticleSystem touchEffect;

    private void Start()
    {
        if (this.cameraObj == null)
        {
            this.cameraObj = NGUITools.FindInParents<Camera>(this.transform.parent.gameObject);
        }

        if (this.touchEffect == null)
        {
            Transform tr = null;
            ParticleSystem ps = null;
            for (int i = 0; i < this.transform.childCount; ++i)
            {
                tr = this.transform.GetChild(i);
                ps = tr.GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    this.touchEffect = ps;
                    break;
                }
            }
        }

        // Needs a ParticleSystem, either assigned or on a child; otherwise touchEffect is null
        // here.
        this.touchEffect.Stop(true);
        this.touchEffect.Clear(true);
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                this.Press(Input.touches[i]);
            }
        }
    }

    private void Press(Touch touch)
    {
        // Stopping and clearing first makes a new touch cut off the previous burst instead of
        // moving live particles with it.
        this.touchEffect.Stop(true);
        this.touchEffect.Clear(true);
        // タッチ位置をスクリーン座標からワールド座標に変換
        Vector3 pos = new Vector3(touch.position.x, touch.position.y, 0f);
        // A z of 0 asks for the point at zero distance from the camera, so only the screen x and y
        // position matter.
        pos = this.cameraObj.ScreenToWorldPoint(pos);
        this.touchEffect.transform.position = pos;
        this.touchEffect.Play(true);
    }
}
