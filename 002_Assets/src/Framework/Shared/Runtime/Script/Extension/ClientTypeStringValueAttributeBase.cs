/// <summary>
/// クライアントタイプの文字列データを保持する定義属性
/// </summary>
internal class ClientTypeStringValueAttributeBase : ClientTypeValueAttributeBase
{
    internal ClientTypeStringValueAttributeBase(ClientType clientType, string value)
        : base(clientType)
    {
        Value = value;
    }

	/// <summary>
	/// Set only by the constructor, so each attribute keeps the string given in its declaration.
	/// </summary>
	internal string Value { get; private set; }
}
