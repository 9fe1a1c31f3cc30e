/// <summary>
/// Declares three delegate types used by list data holders: one builds a DataBasis from an id
/// object, one reads the id object from a data object, and one reads the id as a string.
/// </summary>
internal sealed class VariableListDataHolderCommon
{
	internal delegate DataBasis CreateData(object idObj);

	internal delegate object GetIdObject(object dataObj);

	internal delegate string GetIdString(object dataObj);
}
