using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RAIN の動作監視 (デバッグ用)
/// </summary>
public sealed class RAINWatcher : MonoBehaviour
{
	internal readonly List<RAIN.Action.Action> actions = new List<RAIN.Action.Action>();
}
