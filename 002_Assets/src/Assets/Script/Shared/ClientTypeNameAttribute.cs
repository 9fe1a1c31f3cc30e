/// <summary>
/// クライアントタイプ名を保持する定義属性
/// </summary>
internal class ClientTypeNameAttribute : ClientTypeStringValueAttributeBase
{
    /// <summary>
    /// Pairs a client type with its name string, both stored by the base.
    /// </summary>
    internal ClientTypeNameAttribute(ClientType clientType, string value) 
		: base(clientType, value)
    {
    }
}
