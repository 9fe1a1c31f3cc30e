internal static class AvatarDefinition
{
	/// <summary>装備していない部位の id (負の id はこれ以外は不正).</summary>
	internal const int UNEQUIPPED_ID = -1;

	/// <summary>アバターのルートオブジェクト名.</summary>
	internal const string AVATAR_ROOT_NAME = "Avatar";

	/// <summary>身体メッシュのオブジェクト名.</summary>
	internal const string BODY_NAME = "body";

	/// <summary>結合したメッシュのオブジェクト名.</summary>
	internal const string COMBINE_MESH_NAME = "combine_mesh";

	/// <summary>骨格のルート名.</summary>
	internal const string JOINT_ROOT_NAME = "Bip001";

	/// <summary>モデルの外部リソースの別名 (フォルダ).</summary>
	internal const string ALIAS_NAME_MODELS_EXTERNAL = "System/CharacterModels";

	/// <summary>身体テクスチャ部位の最初の値 (AvatarTexturePart.Skin).</summary>
	internal const int SkinVertex = (int)AvatarTexturePart.Skin;

	/// <summary>骨の名前.</summary>
	internal static class BoneName
	{
		internal const string Bip001_HeadNub = "Bip001 HeadNub";
	}
}
