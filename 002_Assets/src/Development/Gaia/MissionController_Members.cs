using UnityEngine;

public partial class MissionController : MonoBehaviour
{
	// ブレイク攻撃中のキャラクター (PlayerCharacterOnMission がブレイク攻撃を始める時に入れる)
	internal PlayerCharacterOnMission breakingAttackChara;
}
