/*
 * Deep-copies a message of the same type by serializing the source into memory and deserializing
 * that into this object; any other source uses the base copy.
 */
using System.IO;

[System.Serializable]
internal abstract class DynamicMessageBase : SerializeDataBase
{
	protected DynamicMessageBase()
	{
	}

	protected override void CopyFromNotCallAfterSetup(object src)
	{
		if (src is DynamicMessageBase)
		{
			if (System.Object.ReferenceEquals(this, null))
			{
				throw new System.Exception("dest is null");
			}
			if (object.ReferenceEquals(src, null))
			{
				throw new System.Exception("src is null");
			}
			// Copying an object onto itself returns early.
			if (object.ReferenceEquals(this, src))
			{
				return;
			}
			System.Type type = GetType();
			// Runtime types must match exactly, so a source of a subclass type is rejected.
			if (type != src.GetType())
			{
				throw new System.Exception("type does not match. dest=" + type + " src=" + src.GetType());
			}
			using (MemoryStream stream = new MemoryStream())
			{
				(src as DynamicMessageBase).Serialize(stream, false, null);
				// Rewinds the stream so Deserialize reads from the start of what Serialize wrote.
				stream.Seek(0L, SeekOrigin.Begin);
				Deserialize(stream, false, null);
			}
		}
		else
		{
			base.CopyFromNotCallAfterSetup(src);
		}
	}
}
