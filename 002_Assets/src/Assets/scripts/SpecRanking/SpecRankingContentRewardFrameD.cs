/*
 * Marker component with no fields or behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
internal sealed class SpecRankingContentRecordRewardFrameD : MonoBehaviour
{
}
