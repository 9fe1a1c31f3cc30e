namespace Database
{
	/// <summary>
	/// 名前空間 Database からのテーブルの参照
	/// </summary>
	internal static class Database<TManager, TData>
		where TData : DatabaseData
		where TManager : global::Database<TManager, TData>
	{
		internal static TData Get(string idnt)
		{
			return global::Database<TManager, TData>.Get(idnt);
		}
	}
}
