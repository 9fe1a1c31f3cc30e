/*
 * Reads event rows from the "events" table and lists every event of one type as a new list sorted
 * by ascending id.
 */
using System;
using System.Collections.Generic;

sealed class EventDatabase : Database<EventDatabase, EventData>
{
	internal EventDatabase() : base("events", 1) { }

	internal static string Hoge1
	{
		get {return "hogeabc";}
	}
    // -----------------------------------------------
    // class methodss

	internal static List<EventData> GetValues(EventType eventType)
	{
		var result = new List<EventData>();
		foreach(var data in AllData)
		{
			if(data.eventType == eventType)
			{
				result.Add(data);
			}
		}
		// The comparer returns -1, 1 or 0 by id, so ids 5, 2, 9 come out as 2, 5, 9. A type with
		// no events yields an empty list.
		result.Sort((x,y)=> x.id < y.id ? -1 : ( x.id > y.id ? 1 : 0));
		return result;
	}
    // -----------------------------------------------
    // Protecteds

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		// Called once per row while the binary table is read. It builds an empty event and fills
		// it from the reader.
		var d = new EventData();
		d.Deserialize(reader);
		return d;
	}
}
