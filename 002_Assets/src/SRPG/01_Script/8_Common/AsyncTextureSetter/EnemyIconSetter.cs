/*
 * Loads an enemy image from the EnemyImage asset folder, either by name or from a RaidData icon,
 * with an optional _result variant.
 */
using System;
using UnityEngine;


/// <summary>
/// 敵画像を非同期で読み込んで設定する
/// </summary>
[Serializable]
internal class EnemyImageSetter : AsyncTextureSetterBase
{
	void Start()
	{
		// Issues the request for an inspector-set name only if ReqSet was not already called.
		if (blReqSet == false && !string.IsNullOrEmpty(imageFileName)) {
			ReqSet (imageFileName);
		}
	}
	internal void ReqSet(RaidData raidData)
	{
		ReqSet(raidData.icon);
	}

    internal void ReqSet(RaidData raidData, bool isResult)
    {
        if(isResult)
        {
            // An icon named a loads a_result.png instead.
            ReqSet(raidData.icon + "_result");
        }else
        {
            ReqSet(raidData.icon);
        }

        
    }

    internal void ReqSet(string imageFileName)
	{
		string pathPrefab = "Menu/Common/EnemyImage/EnemyImage";
		string pathAssets = "EnemyImage";
		string objectName = "Texture (Enemy)";

		base.ReqSet(pathPrefab, pathAssets, imageFileName, objectName);
	}
}
