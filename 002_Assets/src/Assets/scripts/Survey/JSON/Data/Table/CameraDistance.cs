/// <summary>
/// Camera distance from 0 near to 2 far, with LimitValue 3 one past.
/// </summary>
internal enum CameraDistance
{
	Near = 0,
	Normal = 1,
	Far = 2,
	LimitValue = 3
}
