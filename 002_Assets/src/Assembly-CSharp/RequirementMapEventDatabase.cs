/*
 * Loads map-event requirement rows, building each one from a binary stream through
 * RequirementMapEventData.Deserialize.
 */
using System.IO;

sealed class RequirementMapEventDatabase : Database<RequirementMapEventDatabase, RequirementMapEventData>
{
	internal RequirementMapEventDatabase()
		: base("requirement_map_events", 1)
	{

	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		RequirementMapEventData data = new RequirementMapEventData();
		data.Deserialize(reader);
		return data;
	}
}
