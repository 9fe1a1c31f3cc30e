// Written from its caller (AdventureManager): state of the CRI movie sound (native middleware, not rebuilt):
// whether a local adventure plays (its BGM is halved).
internal static class SoundCriMana
{
	internal static bool isLocalAdventure;
}
