using System;

/// <summary>
/// 異なる値を持つクライアントタイプ定義の拡張
/// </summary>
internal static class ClientTypeValueAttributeBaseExtensions
{
	/// <summary>
    /// クライアントタイプ情報を取得する
    /// </summary>
    /// <param name="enumValue">Enumの定義</param>
    /// <param name="clientType">クライアントタイプの定義</param>
	/// <returns></returns>
	internal static string GetClientTypeName(this Enum enumValue, ClientType clientType)
	{
        // Null, not an empty string, when nothing matches; Search also logs a warning then.
        var attribute = ClientTypeValueAttributeBase.Search<ClientTypeNameAttribute>(enumValue, clientType);
        //見つかったら返す.
        if (attribute != null)
        {
            return attribute.Value;
        }

        //見つからなかったらnullを返す
        return null;
    }
}
