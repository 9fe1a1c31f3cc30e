/*
 * Marker subclass; GachaContentSubBase treats its runtime type as the first-play gacha tab.
 */
using System;

[Serializable]
internal class GachaContentSubFirstGacha : GachaContentSubBase {
}
