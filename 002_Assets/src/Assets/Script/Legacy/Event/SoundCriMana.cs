internal static class SoundCriMana
{
	internal static bool isLocalAdventure;
}
