using UnityEngine;

// The members of MissionController that its callers use and no first-commit half declares.
public partial class MissionController : MonoBehaviour
{
	// ブレイク攻撃中のキャラクター (PlayerCharacterOnMission がブレイク攻撃を始める時に入れる)
	internal PlayerCharacterOnMission breakingAttackChara;
}
