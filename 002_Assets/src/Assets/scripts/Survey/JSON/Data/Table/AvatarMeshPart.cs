/// <summary>
/// Avatar mesh slots, each tagged with a path template and an identifier prefix. {0:d2} is the
/// character number and {1:d3} is the model number, so character 3 with model 12 gives
/// Character/character_03/Models/hair/hair_012.
/// </summary>
internal enum AvatarMeshPart
{
	[AvatarMeshNameAttribute("Character/character_{0:d2}/Models/cloth/cloth_{1:d3}")]
	[AvatarIdntAttribute("cloth_")]
	Cloth = 1,
	[AvatarMeshNameAttribute("Character/character_{0:d2}/Models/face/face_{1:d3}")]
	[AvatarIdntAttribute("face_")]
	Face = 2,
	[AvatarMeshNameAttribute("Character/character_{0:d2}/Models/hair/hair_{1:d3}")]
	[AvatarIdntAttribute("hair_")]
	Hair = 3,
	[AvatarMeshNameAttribute("Character/character_{0:d2}/Models/hat/hat_{1:d3}")]
	[AvatarIdntAttribute("hat_")]
	Hat = 4,
	[AvatarMeshNameAttribute("Character/character_{0:d2}/Models/glasses/glasses_{1:d3}")]
	[AvatarIdntAttribute("glasses_")]
	Glasses = 5,
	[AvatarMeshNameAttribute("Character/character_{0:d2}/Models/mask/mask_{1:d3}")]
	[AvatarIdntAttribute("mask_")]
	Mask = 6,
	/// <summary>
	/// LimitValue 7 is one past Mask.
	/// </summary>
	LimitValue = 7
}
