/*
 * Marker subclass; GachaContentSubBase treats its runtime type as the event gacha tab.
 */
using System;

[Serializable]
internal class GachaContentSubEventGacha : GachaContentSubBase {
}
