/*
 * Turns binary data into mission area records by giving the generic database base a per-entry
 * factory.
 */
using System.IO;
using UnityEngine;


internal sealed class MissionAreaDatabase : Database<MissionAreaDatabase, MissionAreaData>
{
	internal MissionAreaDatabase() : base("mission_areas", 1) {
	}


	/// <summary>
	/// Each call returns a new MissionAreaData, read from the reader's current position.
	/// </summary>
	internal override DatabaseData Create(BinaryReader reader) {
		MissionAreaData d = new MissionAreaData();
		d.Deserialize(reader, false, null);
		return d;
	}
}
