internal static partial class DatabaseDefinition
{
	/// <summary>外部リソースのチェックキャッシュの暗号化方式</summary>
	internal static readonly EncryptUtility.EncryptType EMBEDDED_KEY768_PADSALT = EncryptUtility.EncryptType.Rijndael;

	/// <summary>外部リソースのチェックキャッシュの改竄チェック方式</summary>
	internal static readonly EncryptUtility.CheckType EMBEDDED_KEY768_SALT = EncryptUtility.CheckType.Md5;

	/// <summary>外部リソースのチェックキャッシュの圧縮方式</summary>
	internal static readonly EncryptUtility.CompressType ENCRYPTED_KEY768_PADSALT = EncryptUtility.CompressType.Deflate;
}
