/*
 * Swings this transform's local scale between scaleFrom and scaleTo based on wall-clock time since
 * a start moment: Awake time, or the user's login time when useLoginTime is set. Update folds the
 * elapsed time into a triangle wave with a period of twice tweenTime, so the animation keeps its
 * phase independent of frame rate or when the object was enabled.
 */
using System;
using UnityEngine;

/// <summary>
/// TweenScaleの時間をゲーム内世界時間と同じにします。
/// </summary>
[System.Serializable]
internal sealed class GameTimeTweenScale : MonoBehaviour
{
    internal DateTime startTime;

    [SerializeField]
    private bool useLoginTime;

    [SerializeField]
    private Vector3 scaleFrom = Vector3.one;

    [SerializeField]
    private Vector3 scaleTo = Vector3.one;

    [SerializeField]
    private float tweenTime = 1.0f;

    private void Awake()
    {
        this.startTime = DateTime.Now;

        if (this.useLoginTime)
        {
            this.startTime = GameManager.UserData.ReferenceValue.logged_in_at.ToDateTime();
        }
    }

    private void Update()
    {
        double msec = (DateTime.Now - this.startTime).TotalSeconds;

        // ループの差分を求める
        int n = (int)(msec / (this.tweenTime * 2.0f));
        msec -= n * this.tweenTime * 2.0f;

        // TweenTimeに合わせて変化させる値に調整する
        float t = (float)(msec / this.tweenTime);
        if (t > 1.0f)
        {
            // Past the halfway point of the cycle, t runs back down, reversing the motion.
            t = 2.0f - t;
        }

        this.transform.localScale = this.scaleFrom + (this.scaleTo - this.scaleFrom) * t;
    }
}
