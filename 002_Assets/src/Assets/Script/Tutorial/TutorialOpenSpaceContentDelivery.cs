/*
 * Holds a single isPlayStartEventCamera flag, set by the constructor and still writable as a
 * field.
 */
using UnityEngine;

/// <summary> オープンスペースへの引数 </summary>
internal class TutorialOpenSpaceContentDelivery
{
    internal bool isPlayStartEventCamera;

    internal TutorialOpenSpaceContentDelivery(bool isPlayStartEventCamera)
    {
        this.isPlayStartEventCamera = isPlayStartEventCamera;
    }
}
