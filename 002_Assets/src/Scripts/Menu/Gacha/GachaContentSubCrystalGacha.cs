/*
 * Marker subclass; GachaContentSubBase treats its runtime type as the crystal tab.
 */
using System;

[Serializable]
internal class GachaContentSubCrystalGacha : GachaContentSubBase {
}
