/*
 * Maps a graphics quality setting to an atlas scale ratio; the atlas id does not affect the
 * result.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CruFramework.Audio;
using UnityEngine;

internal static class AtlasIdExtensions
{
	internal static float GetScaleRatio(AtlasId id, GraphicsQuality quality)
	{
		float result = 1f;
		// The enum's zero value gives 2, while Normal, High and any other value give 1.
		if (quality != 0)
		{
			if (quality == GraphicsQuality.Normal)
			{
				result = 1f;
			}
			else if (quality == GraphicsQuality.High)
			{
				result = 1f;
			}
		}
		else
		{
			result = 2f;
		}
		return result;
	}
}
