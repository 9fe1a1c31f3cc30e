/*
 * Holds the New icon sprite that the raid chat panel shows and hides.
 */
using UnityEngine;
using System;

[System.Serializable]
class RaidContentSubChatFieldManager : MonoBehaviour
{
	[SerializeField]
	internal UISprite spriteNewIcon = null;
}
