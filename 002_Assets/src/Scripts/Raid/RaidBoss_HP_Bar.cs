/*
 * Mirrors an assigned enemy's health as a sprite fill amount every frame and destroys its own game
 * object once that health falls below zero.
 */
using UnityEngine;

internal class RaidBoss_HP_Bar : MonoBehaviour
{
	[SerializeField]
	internal UISprite thisHPBar;

	internal EnemyCommonData enemy;

	[SerializeField]
	private Vector3 pos;

	internal MissionController mission;

	internal MissionCamera mCamera;

	internal UISlicedSprite[] sprites;

	internal bool show = true;

	private void Start()
	{
		this.mission = MissionController.Instance;
		this.mCamera = MissionCamera.Instance;
		this.sprites = base.GetComponentsInChildren<UISlicedSprite>();
		// Applies the serialized offset as local position once at start.
		base.transform.localPosition = this.pos;
	}

	private void Update()
	{
		if (this.enemy != null)
		{
			this.thisHPBar.fillAmount = this.enemy.attribute.HP / this.enemy.attribute.HP_MAX;
		}
		// Strictly below zero: an HP of exactly zero keeps the bar on screen.
		if (this.enemy != null && this.enemy.attribute.HP < 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
