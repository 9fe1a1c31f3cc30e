/*
 * Maps fixed string keys to resource names under System/Audio/BGM/ and loads them through
 * Resources.Load. One table holds names that are loaded as AudioClip. The other holds names that
 * are loaded as TextAsset for binary sound data. The Get methods only forward to the Take methods.
 */
using System.Collections.Generic;
using UnityEngine;

internal class BGMDefinition : MonoBehaviour
{
	private static readonly string ROOT_PATH = "System/Audio/BGM/";

	private static readonly Dictionary<string, string> BGM_DATA_DICT = new Dictionary<string, string>
	{
		{
			"MISSION_SELECT",
			"011_suzaku"
		},
		{
			"MISSION_WIN",
			"battle_win_from_ff13"
		},
		{
			"CITY_01",
			"Flavum_demo1"
		},
		{
			"CITY_01_BOSS",
			"005_final_mix"
		},
		{
			"DUNGEON_01",
			"54_dungeon"
		},
		{
			"DUNGEON_01_BOSS",
			"031"
		},
		{
			"HOME_01",
			"09_E"
		},
		{
			"EVLATRO_01",
			"003mabou_demo2"
		},
		{
			"RAID_MISSION_01",
			"PGD_ver1"
		},
		{
			"DALTALOR_SOUND_DRIVER_SAMPLE_01",
			"FF5Bat1.iphone.akb"
		}
	};

	private static readonly Dictionary<string, string> FF_BGM_DATA_DICT = new Dictionary<string, string>
	{
		{
			"DALTALOR_SOUND_DRIVER_SAMPLE_FF4_BATTLE_01",
			"FF4Bat1.iphone.akb"
		},
		{
			"DALTALOR_SOUND_DRIVER_SAMPLE_FF4_DAMUSHIAN",
			"FF4Damushian.iphone.akb"
		},
		{
			"DALTALOR_SOUND_DRIVER_SAMPLE_FF4_FANFARE",
			"FF4Fanfare.iphone.akb"
		},
		{
			"DALTALOR_SOUND_DRIVER_SAMPLE_FF5_BATTLE_01",
			"FF5Bat1.iphone.akb"
		},
		{
			"DALTALOR_SOUND_DRIVER_SAMPLE_FF5_DUNGEON",
			"FF5Dungeon.iphone.akb"
		},
		{
			"DALTALOR_SOUND_DRIVER_SAMPLE_FF5_FANFARE",
			"FF5Fanfare.iphone.akb"
		}
	};

	internal static AudioClip TakeSoundFile(string key)
	{
		// An unknown key throws KeyNotFoundException from the indexer. A resource that is missing
		// or of another type gives null through the as cast.
		string path = BGMDefinition.ROOT_PATH + BGMDefinition.BGM_DATA_DICT[key];
		return Resources.Load(path) as AudioClip;
	}

	internal static TextAsset TakeSoundBinaryFile(string key)
	{
		// Only keys in FF_BGM_DATA_DICT work here. A key that is only in BGM_DATA_DICT throws,
		// even if it names the same file.
		string path = BGMDefinition.ROOT_PATH + BGMDefinition.FF_BGM_DATA_DICT[key];
		return Resources.Load(path) as TextAsset;
	}

	internal static AudioClip GetSoundFile(string key)
	{
		return BGMDefinition.TakeSoundFile(key);
	}

	internal static TextAsset GetSoundBinaryFile(string key)
	{
		return BGMDefinition.TakeSoundBinaryFile(key);
	}
}
