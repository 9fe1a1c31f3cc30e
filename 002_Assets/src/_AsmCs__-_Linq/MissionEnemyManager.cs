/*
 * Shared manager that picks which living enemy a character should attack, scoring candidates by
 * squared distance with penalties for enemies teammates already target or that are off screen.
 */
using UnityEngine;
using System.Linq;

internal class MissionEnemyManager : MonoBehaviour 
{
	private static MissionEnemyManager instance = null;
	public static MissionEnemyManager Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		if( instance == null )
		{
			instance = this;
		}
		else
		{
			Destroy( this );
		}
	}
	
	
	internal EnemyCommonData[] GetAllEnemiesAlive()
	{
		// Searches the whole scene on each call, then keeps only the entries flagged alive.
		EnemyCommonData[] enemies = FindObjectsOfType(typeof(EnemyCommonData)) as EnemyCommonData[];
		
		//	Using Linq
		var enemiesAlive = from EnemyCommonData theEnemy in enemies
						   where ( theEnemy.alive == true )
						   select theEnemy;
		
		enemies = enemiesAlive.ToArray();
		return enemies;
	}
	
	
	internal EnemyCommonData GetFirstTargetEnemy( PlayerCharacterOnMission player )
	{
		EnemyCommonData firstEnemy = GetTargetEnemy(player);
		return firstEnemy;
	}
			
	internal EnemyCommonData GetTargetEnemy( PlayerCharacterOnMission player )
	{
		EnemyCommonData[] enemies = GetAllEnemiesAlive();
		
		if( enemies == null || enemies.Length == 0 )
		{
			return null;
		}

		// A character that is none of thePlayer, friendA or friendB follows the main player's
		// target while it is not dead.
		if( player != MissionController.Instance.thePlayer &&
			player != MissionController.Instance.friendA &&
		   	player != MissionController.Instance.friendB &&
			MissionController.Instance.thePlayer.targetEnemy != null &&
			MissionController.Instance.thePlayer.targetEnemy.IsDead() == false
		  )
		{
			return MissionController.Instance.thePlayer.targetEnemy;
		}
		
		// If the first entry is null, returns any EnemyCommonData in the scene, alive or not.
		if( enemies[ 0 ] == null )
		{
			return (FindObjectOfType(typeof(EnemyCommonData)) as EnemyCommonData);
		}
		
		EnemyCommonData bestTarget = null;
		// Starting bound: an enemy whose weighted squared distance is 999999 or more is never
		// chosen, and if none beats it the result is null.
		float distance = 999999f;
		float distanceTemp = 0f;
		for( int i = 0; i < enemies.Length; i++ )
		{
			if( enemies[i].IsTargetedEnable() == true )
			{
				distanceTemp = ( player.transform.position - enemies[i].transform.position ).sqrMagnitude;

				//	for other team members, we will make chance to go for other enemies.
				if( player != MissionController.Instance.thePlayer &&
					MissionController.Instance.thePlayer != null &&
					MissionController.Instance.thePlayer.targetEnemy == enemies[i] )
				{
					distanceTemp *= 1.25f;
				}
				if( player != MissionController.Instance.friendA &&
					MissionController.Instance.friendA != null &&
						MissionController.Instance.friendA.targetEnemy == enemies[i] )
				{
					distanceTemp *= 1.25f;
				}
				if( player != MissionController.Instance.friendB &&
					MissionController.Instance.friendB != null &&
					MissionController.Instance.friendB.targetEnemy == enemies[i] )
				{
					distanceTemp *= 1.25f;
				}


				// Example: squared distance 100, targeted by one teammate and off screen, scores
				// 100 × 1.25 × 1.5 = 187.5 and loses to a visible, untargeted enemy at 150.
				if( enemies[i].isScreenVisible == false )
				{
					distanceTemp *= 1.5f;
				}
				
				// The strict comparison keeps the earlier enemy on a tie.
				if( distance > distanceTemp )
				{
					distance = distanceTemp;
					bestTarget = enemies[ i ];
				}
			}
		}

		return bestTarget;
	}

	#region Grouping and squadding
	internal class Squad{
		private PlayerCharacterOnMission squadTarget;
		private EnemyCommonData[] squadMembers;
		private EnemyCommonData[] assaultTeam;
		private EnemyCommonData[] backUp;
	}

	internal void RegroupTheSquad( Squad thisSquad )
	{
		
	}
	
	internal void RegroupAll()
	{
		
	}
	#endregion
	
	
	void Update()
	{

	}

}
