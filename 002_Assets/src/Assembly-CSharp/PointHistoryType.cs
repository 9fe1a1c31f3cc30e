/// <summary>
/// History filters run from All at 0 through Like, Battle and HomeComimng.
/// </summary>
internal enum PointHistoryType
{
	All,
	Like,
	Battle,
	HomeComimng
}
