/*
 * Adds nothing to MissionSelectContentSubFriend; it only gives it this type name.
 */
using UnityEngine;
using System;

[Serializable]
class RaidContentSubFriend : MissionSelectContentSubFriend
{
}
