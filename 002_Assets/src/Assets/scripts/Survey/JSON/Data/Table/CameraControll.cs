/// <summary>
/// Camera control: 0 reversed, 1 normal, bounded by LimitValue 2.
/// </summary>
internal enum CameraControll
{
	Reverse = 0,
	Normal = 1,
	LimitValue = 2
}
