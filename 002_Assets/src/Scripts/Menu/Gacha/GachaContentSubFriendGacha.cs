/*
 * Marker subclass; GachaContentSubBase treats its runtime type as the friend-point gacha tab.
 */
using System;

[Serializable]
internal class GachaContentSubFriendGacha : GachaContentSubBase {
}
