/*
 * Loads the class result logo prefab under a given parent; everything else comes from
 * ResultLogoBase.
 */
using System;
using UnityEngine;

[System.Serializable]
class ClassResultLogo : ResultLogoBase
{ 
	internal static readonly string PREFAB_NAME = "Menu/Common/ClassResult/ClassResultLogo";

	internal static ClassResultLogo Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<ClassResultLogo>(parent, PREFAB_NAME);
	}
}
