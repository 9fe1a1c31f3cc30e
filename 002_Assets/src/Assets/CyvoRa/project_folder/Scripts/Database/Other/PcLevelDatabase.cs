/*
 * Gives static lookups over the PC level rows: GetData finds the row for one level, while
 * GetMinLevel and GetMaxLevel scan for the range. Each lookup walks the AllDataToArray array, and
 * Create reads one row from the binary stream.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// PCレベルデータクラスです.
/// </summary>
sealed class PcLevelDatabase : Database<PcLevelDatabase, PcLevelData>
{
	internal PcLevelDatabase() : base("pc_levels", 1)
	{
	}

	/// <summary>
	/// 指定のレベルの PcLevelData を返します
	/// </summary>
	/// <returns>PcLevelData Class.</returns>
	/// <param name="level">取得するPCレベル</param>
	internal static PcLevelData GetData(int level)
	{
		// Every row is scanned, so with duplicate levels the last match wins, and an unknown level
		// returns null.
		PcLevelData returnPc = null;
		PcLevelData[] data = AllDataToArray;
		foreach(PcLevelData pc in data)
		{
			if (level == pc.level)
			{
				returnPc = pc;
			}
		}
		return returnPc;
	}
	
	/// <summary>
	/// 存在する最小レベルを返す
	/// </summary>
	internal static int GetMinLevel()
	{
		// An empty table leaves int.MaxValue here, and GetMaxLevel likewise returns int.MinValue.
		int returnValue = int.MaxValue;
		PcLevelData[] data = AllDataToArray;
		foreach(PcLevelData pc in data)
		{
			if(returnValue > pc.level)
			{
				returnValue = pc.level;
			}
		}
		return returnValue;
	}
	
	/// <summary>
	/// 存在する最大レベルを返す
	/// </summary>
	internal static int GetMaxLevel()
	{
		int returnValue = int.MinValue;
		PcLevelData[] data = AllDataToArray;
		foreach(PcLevelData pc in data)
		{
			if(returnValue < pc.level)
			{
				returnValue = pc.level;
			}
		}
		return returnValue;
	}

	/// <summary>
	/// Deserialize the binary file.
	/// </summary>
	/// <param name="reader">Reader.</param>
	internal override DatabaseData Create(BinaryReader reader)
	{
		PcLevelData data = new PcLevelData();
		data.Deserialize(reader);
		return data;
	}
}
