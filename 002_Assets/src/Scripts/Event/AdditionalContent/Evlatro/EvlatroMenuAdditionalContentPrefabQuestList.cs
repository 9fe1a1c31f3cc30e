/*
 * Holds a quest ID for a list entry and points the object's SimpleOnClickCall, if it has one, at a
 * click target.
 */
using UnityEngine;

[System.Serializable]
internal sealed class EvlatroMenuAdditionalContentPrefabQuestList : MonoBehaviour 
{
	internal int	QuestId		{ get; set; }
	// << パブリック関数 >>
	internal void Init( int questId )
	{
		QuestId	= questId;
	}
	internal void SetClickTarget( GameObject objTarget )
	{
		var script	= GetComponent<SimpleOnClickCall>();
		if( script != null )
		{
			script.ClickTarget	= objTarget;
		}
	}
}
