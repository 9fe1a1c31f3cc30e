/*
 * Singleton that gathers the player and up to two friends from MissionController into allFriends.
 * It answers party questions: living members, a random living member, casualties, average HP ratio
 * and a coarse damage level. InitializeIt must run before the HP queries, since they read
 * allFriends.
 */
using UnityEngine;
using System.Linq;
using RAIN.Core;
using RAIN.Movement;
using RAIN.Minds;

/// <summary>
/// プレイヤーと仲間たちの制御をするスクリプト
/// </summary>

internal class PlayerAndFriends : MonoBehaviour {
	#region initialize
		
	#region it's me
	internal PlayerCharacterOnMission thePlayer;
	internal PlayerCharacterOnMission friendA;
	internal PlayerCharacterOnMission friendB;
	internal PlayerCharacterOnMission[] allFriends;
	#endregion
	
	#region instance
	static private PlayerAndFriends instance = null;
	public static PlayerAndFriends Instance
	{
		get { return instance; }
	}

	#endregion
	internal MissionController controller;

	#endregion
	// Use this for initialization
	void Awake() {
		// The first instance becomes the shared one. A later duplicate removes only this
		// component, not its GameObject.
		if (instance == null) {
			instance = this;
		} else {
			Destroy(this);
		}
	}
	void Start () {
		controller = MissionController.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	//初期化
	internal void InitializeIt() {
		
		//メンバーを入れる
		thePlayer = controller.thePlayer;
		friendA = controller.friendA;
		friendB = controller.friendB;

		//仲間リスト
		int listSize = 1;
		// The array holds only the members present, with the player first. If friendA is null and
		// friendB is set, size is 2 and friendB lands at index 1 through listSize - 1.
		if (friendA != null) listSize++;
		if (friendB != null) listSize++;

		allFriends = new PlayerCharacterOnMission[listSize];

		allFriends[0] = thePlayer;
		if (friendA != null) allFriends[1] = friendA;
		if (friendB != null) allFriends[listSize - 1] = friendB;
	}
	internal PlayerCharacterOnMission[] GetLivingMembers() {
		// A member counts as alive at HP 1 or above. GetCasualties uses the matching HP < 1 test.
		var living = from theFriend in allFriends where theFriend.attribute.HP >= 1 select theFriend;
		return living.ToArray();
	}
	internal PlayerCharacterOnMission SelectAnyLivingMember() {
		PlayerCharacterOnMission[] living = GetLivingMembers ();
		int index = 0;
		
		index = Random.Range(0, living.Length);

		// With nobody alive, Random.Range(0, 0) gives 0 and the player is returned instead.
		if(living.Length > 0) {
			return living[index];
		}else {
			return thePlayer;
		}
	}
	//難易度
	internal enum DifficultyLevel {
		Easy,
		Normal,
        Hard,
	}
	internal DifficultyLevel GetDifficultyLevel() {
		DifficultyLevel difficulty = DifficultyLevel.Normal;
	
		return difficulty;
	}
	internal int GetAveragePlayerLevel() {
		int level = 1;


		return level;
	}
	//ダメージレベル
	internal enum DamageLevel {
		NoProblem,
		NotSoHard,
		Heavy,
	}	
	internal DamageLevel GetDamageLevel() {
		// Any casualty means Heavy. Otherwise the average HP ratio decides: 0.5 gives NotSoHard,
		// and 0.9 or more gives NoProblem.
		if(GetCasualties() >= 1) return DamageLevel.Heavy;
		else if(GetAverageDamageRatio() < 0.3f) return DamageLevel.Heavy;
		else if(GetAverageDamageRatio() < 0.9f) return DamageLevel.NotSoHard;
        return DamageLevel.NoProblem;
    }
	internal float GetAverageDamageRatio() {
		float ratio = 1.0f;
		// Until InitializeIt sets allFriends, the ratio stays at its default of 1.0.
		if (allFriends != null) {
			float totalHpRatio = 0;
			for (int i = 0; i < allFriends.Length; i++) {
				totalHpRatio += allFriends [i].attribute.HP / allFriends [i].attribute.HP_MAX;
			}
			ratio = totalHpRatio / allFriends.Length;
		}
		return ratio;
	}

	internal int GetCasualties() {
		int i = 0, deaths = 0;
		for(; i < allFriends.Length; i++) {
			if(allFriends[i].attribute.HP < 1.0f) deaths++;
		}
		return deaths;
	}
	internal void IntoConcentration() {
		foreach(PlayerCharacterOnMission friend in allFriends) {
			friend.ChangeStance(PlayerCharacterOnMission.CombatStance.Concentration);
		}
	}
	internal void BackToMeleeStyle() {
		foreach(PlayerCharacterOnMission friend in allFriends) {
			friend.ChangeStance(PlayerCharacterOnMission.CombatStance.Attack);
		}
	}
}
