/*
 * Base attribute that tags an enum field with a ClientType. Because AllowMultiple is true, one
 * field can carry one attribute per client type, and Search returns the first attribute of type T
 * whose ClientType matches.
 */
using System;
using System.Diagnostics;

/// <summary>
/// 異なる値を持つクライアントタイプ定義
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
internal class ClientTypeValueAttributeBase : Attribute
{
    internal ClientTypeValueAttributeBase(ClientType clientType)
    {
        this.ClientType = clientType;
    }

	internal ClientType ClientType { get; private set; }

    /// <summary>
    /// クライアントタイプ情報を検索する
    /// </summary>
    /// <param name="enumValue">Enumの定義</param>
    /// <param name="clientType">クライアントタイプの定義</param>
    /// <returns></returns>
    internal static T Search<T>(Enum enumValue, ClientType clientType) where T : ClientTypeValueAttributeBase
    {
        //属性を持った属性オブジェクトを持つ配列を取得する.
        var customAttributes = Utility.GetAttributes<T>(enumValue);

        //配列からクライアントタイプで一致するものがあったら返す.
        foreach (T customAttribute in customAttributes)
        {
            if (customAttribute.ClientType == clientType)
            {
                return customAttribute;
            }
        }

        //見つからなかったらnullを返す
        Debug.LogWarning(@"クライアントタイプに一致した定義がありません. type=" + typeof(T) + @" enum=[" + enumValue.GetType() + @"." + enumValue + @"] clientType=[" + clientType + @"]");
        // With no match, it logs a warning naming the attribute type, enum value and client type,
        // and returns null for the caller to handle.
        return null;
    }
}
