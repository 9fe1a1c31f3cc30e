/// <summary>
/// Lists the points where an accessory can attach. Each point carries a label string and the avatar
/// mesh part it sits on: the face points map to Face and the head points map to Hair. Values are
/// grouped by tens: 1 for direct, the 10s for face and the 20s for head.
/// </summary>
internal enum AccessoryAttachPoint
{
	Non = 0,
	/// <summary>
	/// Direct_Head is tagged with AvatarMeshPart.LimitValue (7), which lies past the real parts
	/// Cloth to Mask.
	/// </summary>
	[LabelAttribute("head")]
	[AvatarMeshAttribute(AvatarMeshPart.LimitValue)]
	Direct_Head = 1,
	[AvatarMeshAttribute(AvatarMeshPart.Face)]
	[LabelAttribute("FaceAcce_Eye")]
	Face_Eye = 10,
	[LabelAttribute("FaceAcce_Mouth")]
	[AvatarMeshAttribute(AvatarMeshPart.Face)]
	Face_Mouth = 11,
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]
	[LabelAttribute("HeadAcce_Center")]
	Head_Center = 20,
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]
	[LabelAttribute("HeadAcce_Top")]
	Head_Top = 21,
	[LabelAttribute("HeadAcce_Front")]
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]	Head_Front = 22,
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]
	[LabelAttribute("HeadAcce_Back")]
	Head_Back = 23,
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]
	[LabelAttribute("HeadAcce_Left")]
	Head_Left = 24,
	[LabelAttribute("HeadAcce_Right")]
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]	Head_Right = 25,
	[LabelAttribute("HeadAcce_TopLeft")]
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]	Head_TopLeft = 26,
	[LabelAttribute("HeadAcce_TopRight")]
	[AvatarMeshAttribute(AvatarMeshPart.Hair)]	Head_TopRight = 27,
	/// <summary>
	/// LimitValue 28 is one past Head_TopRight, and NONE is an alias of Non, so both equal 0.
	/// </summary>
	LimitValue = 28,
	NONE = Non,
}
