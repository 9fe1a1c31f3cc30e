/*
 * Room content whose Open only runs the base class's full initialization and waits for it, passing
 * the completion callback through unchanged; PREFAB_NAME holds its prefab resource path.
 */
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

/// <summary> 落ち着き部屋 </summary>
sealed class RefreshRoomContent : EvlatroContent
{
    [Obfuscation(Exclude = true)]
    internal static readonly bool INTERNAL_RESOURCE;

    [Obfuscation(Exclude = true)]
    internal static readonly string PREFAB_NAME = "Event/Content/RefreshRoomContent/RefreshRoomContent";

    public override IEnumerator Open(ContentCompletedCallback onCompleted)
    {
        yield return StartCoroutine(OpenFullInit(onCompleted));
    }
}
