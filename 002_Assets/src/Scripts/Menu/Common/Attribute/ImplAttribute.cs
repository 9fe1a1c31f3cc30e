using System;

/// <summary>
/// プレハブ側で設定する (実装で埋める) シリアライズフィールドの印.
/// <para>Written from its callers: [Impl] / [ImplAttribute] on the [SerializeField] fields of the menu, home and
/// adventure panel components (HomeAdditionalContent, HomeAdditionalContentLoginBonus, AdventurePanel*…).
/// It marks the field only; nothing reads it at run time.</para>
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
internal sealed class ImplAttribute : Attribute
{
}
