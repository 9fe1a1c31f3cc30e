/*
 * Invokes lateUpdateCallBack, when set, in Unity's LateUpdate every frame.
 */
using UnityEngine;
using System;
public sealed class RAINOverUpdater : MonoBehaviour
{
    [SerializeField]
	internal Action lateUpdateCallBack;
	internal void LateUpdate()
	{
		if(lateUpdateCallBack != null) lateUpdateCallBack();
	}
}
