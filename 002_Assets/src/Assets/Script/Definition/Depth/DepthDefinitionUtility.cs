/// <summary>
/// DepthDefinitionのゲッターユーティリティ
/// </summary>
internal static class DepthDefinitionUtility
{
	/// <summary>
	/// DepthDefinitionに記載されている値を取得する
	/// </summary>
	/// <param name="depthName">DepthDefinition内の奥行きの名前.</param>
	/// <param name="value">取得する値の代入先.</param>
	internal static bool GetValue(string depthName, out float value)
	{
        bool isDefined = false;

        value = 0;

        var result = PopupAttribute.
			   GetFieldValue<DepthDefinition, float>(depthName);
		// Non (float.MinValue) marks an undefined depth, so a field holding it returns false and
		// value stays 0.
		if (result != DepthDefinition.Non)
		{
			value = result;
            isDefined = true;
		}

        return isDefined;
	}
}
