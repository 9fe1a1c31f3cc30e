// MenuFilterSortBundleSell (missing from the first commit): the filter and sort kinds that SaveData keeps per list
// (Max = not chosen yet). Partial: the menu dialog itself (Create, DispType...) is written by its menu callers.
internal partial class MenuFilterSortBundleSell
{
	internal enum FilterType
	{
		All,
		Max,
	}

	internal enum SortType
	{
		Max,
	}
}
