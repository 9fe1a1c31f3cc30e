using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RAIN の動作監視 (debug; EvlatroPlayer adds it when GlobalDefinition.ebi, EvlatroDebugScreen lists its actions).
/// <para>Written from its callers: actions holds the RAIN actions seen running on this object's AI.</para>
/// </summary>
public sealed class RAINWatcher : MonoBehaviour
{
	internal readonly List<RAIN.Action.Action> actions = new List<RAIN.Action.Action>();
}
