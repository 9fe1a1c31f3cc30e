/*
 * Abstract serializable record base; deserialization reruns ConstructorCommon, and the
 * post-creation hook does nothing unless overridden.
 */
using System.Runtime.Serialization;

[System.Serializable]
internal abstract class DatabaseData : SerializeDataBase
{
	internal DatabaseData()
	{
	}

	private DatabaseData(SerializationInfo info, StreamingContext context)
	{
		ConstructorCommon();
	}

	internal virtual void ProcessAfterAllDatabasesCreated()
	{
	}
}
