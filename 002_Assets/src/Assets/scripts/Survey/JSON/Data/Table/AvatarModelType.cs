/// <summary>
/// Boy and Girl both carry the same root model path template.
/// </summary>
internal enum AvatarModelType
{
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Models/root/root")]
	Boy = 1,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Models/root/root")]
	Girl = 2,
	LimitValue = 3
}
