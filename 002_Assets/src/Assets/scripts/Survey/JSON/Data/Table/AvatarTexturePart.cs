/// <summary>
/// Avatar texture slots. Each is linked to the mesh part it paints, plus an identifier prefix and a
/// path template. The template adds {2:d2}, a two-digit variant after the model number, and a
/// trailing {4}, so formatting needs at least five arguments even though {3} goes unused. Skin,
/// Cloth and Mantle all paint the Cloth mesh through different file prefixes.
/// </summary>
internal enum AvatarTexturePart
{
	[AvatarIdntAttribute("cloth_skin_")]
	[AvatarMeshAttribute(AvatarMeshPart.Cloth)]
	[AvatarTextureNameAttribute("Character/character_{0:d2}/Models/cloth/cloth_skin_{1:d3}_{2:d2}{4}")]
	Skin = 1,
	[AvatarIdntAttribute("cloth_base_")]
	[AvatarMeshAttribute(AvatarMeshPart.Cloth)]
	[AvatarTextureNameAttribute("Character/character_{0:d2}/Models/cloth/cloth_base_{1:d3}_{2:d2}{4}")]
	Cloth = 2,
	[AvatarIdntAttribute("cloth_class_")]
	[AvatarMeshAttribute(AvatarMeshPart.Cloth)]
	[AvatarTextureNameAttribute("Character/character_{0:d2}/Models/cloth/cloth_class_{1:d3}_{2:d2}{4}")]
	Mantle = 3,
	[AvatarIdntAttribute("face_")]
	[AvatarMeshAttribute(AvatarMeshPart.Face)]
	[AvatarTextureNameAttribute("Character/character_{0:d2}/Models/face/face_{1:d3}_{2:d2}{4}")]
	Face = 4,
	[AvatarIdntAttribute("hair_")]
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]
	[AvatarTextureNameAttribute("Character/character_{0:d2}/Models/hair/hair_{1:d3}_{2:d2}{4}")]
	Hair = 5,
	[AvatarIdntAttribute("hat_")]
	[AvatarMeshAttribute(AvatarMeshPart.Hat)]
	[AvatarTextureNameAttribute("Character/character_{0:d2}/Models/hat/hat_{1:d3}_{2:d2}{4}")]
	Hat = 6,
	[AvatarIdntAttribute("glasses_")]
	[AvatarMeshAttribute(AvatarMeshPart.Glasses)]
	[AvatarTextureNameAttribute("Character/character_{0:d2}/Models/glasses/glasses_{1:d3}_{2:d2}{4}")]
	Glasses = 7,
	[AvatarIdntAttribute("mask_")]
	[AvatarMeshAttribute(AvatarMeshPart.Mask)]
	[AvatarTextureNameAttribute("Character/character_{0:d2}/Models/mask/mask_{1:d3}_{2:d2}{4}")]
	Mask = 8,
	/// <summary>
	/// LimitValue 9 is one past Mask, and HEAD and SKIN alias Face (4) and Skin (1).
	/// </summary>
	LimitValue = 9,
	HEAD = Face,
	SKIN = Skin,
}
