/// <summary>
/// Body has no tags, while Weapon carries path templates and a false attach flag.
/// </summary>
internal enum AvatarObjectPart
{
	Body = 1,
	[AvatarIdntAttribute("w_")]
	[AvatarTextureNameAttribute("Weapon/{3}/w_{3}_{1:d3}_{2:d2}{4}")]
	[AvatarMeshNameAttribute("Weapon/{3}/w_{3}_{1:d3}")]
	[AvatarAttachAttribute(false)]
	Weapon = 2,
	LimitValue = 3
}
