using System.Collections;
using UnityEngine;

internal sealed class MissionResultAdditionalContentBondResult : HomeAdditionalContentResultBase
{
	const string PREFAB_NAME = "Menu/AdditionalContent/MissionResultAdditionalContent/MissionResultAdditionalContentBondResult";

	internal static MissionResultAdditionalContentBondResult Create(GameObject parent)
	{
		GameObject prefab = Resources.Load<GameObject>(PREFAB_NAME);
		return Utility.Instantiate<MissionResultAdditionalContentBondResult>(parent, prefab);
	}

	internal override IEnumerator StartMenu()
	{
		LocalVisible = true;
		yield break;
	}

	internal override void ReqClose()
	{
		Destroy(gameObject);
	}
}
