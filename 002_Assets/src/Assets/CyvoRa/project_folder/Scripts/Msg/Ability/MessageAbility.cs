/*
 * Requests the user's abilities and, when the message is reflected into the game, stores the
 * received list as GameManager.Abilities.Value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
sealed class MessageAbilityGetUserAbilities : Message
{
	[System.Reflection.Obfuscation( Exclude = true )] internal static readonly string URL = "//{0}/{1}/ability/get_user_abilities";

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//list of OwnedAbilityData
		internal List<OwnedAbilityData> user_abilities;
	}

	internal override void ReflectedGame()
	{
		MessageRecieveData result = _receiveData as MessageRecieveData;
		
		// The received list is assigned as it is, replacing whatever was stored before instead of
		// merging with it.
		GameManager.Abilities.Value = result.user_abilities;
	}
	
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="onFinished">finished callback.</param>
	internal MessageAbilityGetUserAbilities(FinishedCallback onFinished) : base(onFinished)
	{
	}
}
