using System.Collections;
using UnityEngine;

internal sealed class MissionResultAdditionalContentBondResultTitle : HomeAdditionalContentResultBase
{
	const string PREFAB_NAME = "Menu/AdditionalContent/MissionResultAdditionalContent/MissionResultAdditionalContentBondResultTitle";

	internal static MissionResultAdditionalContentBondResultTitle Create(GameObject parent)
	{
		GameObject prefab = Resources.Load<GameObject>(PREFAB_NAME);
		return Utility.Instantiate<MissionResultAdditionalContentBondResultTitle>(parent, prefab);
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
