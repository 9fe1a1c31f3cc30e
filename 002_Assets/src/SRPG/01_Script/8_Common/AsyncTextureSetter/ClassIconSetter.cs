/*
 * Loads the class icon for a SchoolClass, naming the image from the enum's number; for example,
 * value 2 gives ClassBase2.png under the ClassIcon asset folder.
 */
using System;
using UnityEngine;


	/// <summary>
	/// クラスイコン画像を非同期で読み込んで設定する
	/// </summary>
	[Serializable]
	internal class ClassIconSetter : AsyncTextureSetterBase
	{
    void Start()
    {
    }
    internal void ReqSet(SchoolClass schoolClass)
    {
        string pathPrefab = "Menu/Common/ClassIcon/ClassIcon";
        string pathAssets = "ClassIcon";
        string imagePath = "ClassBase" + (int)schoolClass;
        string objectName = "Texture (Enemy)";

		base.ReqSet(pathPrefab, pathAssets, imagePath, objectName);
    }
}
