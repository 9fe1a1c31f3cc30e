/*
 * Keeps a damage number pinned near a character's damage effect root every frame. It is offset by
 * succession and digit so that consecutive numbers spread out. The point is taken through the main
 * camera's viewport and back out through the GUI camera, which places it on the UI plane. Nothing
 * moves until SetCombatCharacterData supplies a character.
 */
using UnityEngine;

/// <summary>
/// ダメージ表記を継続して表示させるオブジェクトにつけて、
/// キャラの足元付近を追尾させるようにする
/// </summary>
class DamageNumberParent: MonoBehaviour
{
	private MissionController mission;
	private Camera			  guiCamera;
	private Camera			  mainCamera;
	
	internal CombatCharacterData chara;
	private Vector3 pos;
	/// <summary>
	/// Succession 1 gives no horizontal shift because the sine term is sin(0). Digit scales the
	/// horizontal swing by 0.2 per unit.
	/// </summary>
	internal int	succession;
	internal int	digit;
	
	internal int	Digit
	{
		get { return digit;}
		set { digit = value;}
	}
	internal int	Succession
	{
		get { return succession;}
		set { succession = value;}
	}
	
	void Start()
	{
		mission		 = MissionController.Instance;
		guiCamera	 = mission.guiCamera;
		mainCamera	 = mission.mainCamera;
	}
	
	internal void SetCombatCharacterData(CombatCharacterData charadata)
	{
		chara	= charadata;
	}
	
	internal CombatCharacterData GetCombatCharacterData()
	{
		return chara;
	}
	
	void OnDestroy()
	{
		chara		= null;
		mission		= null;
		guiCamera	= null;
		mainCamera	= null;
	}

	void Update()
	{
		if(chara != null)
		{
			//キャラのダメージ位置に合わせているらしい。
			//続けて表示されるオブジェクトのぶんには、
			//カメラの回転によって角度がブレるため滑らかな挙動にならない

			//上にあげて
			pos = chara.damageEffectRoot.position + (Vector3.up * 0.05f);
			
			//連続表示分をずらして
			pos = pos + new Vector3(Mathf.Sin((succession - 1) * 0.3f * Mathf.PI) * (digit * 0.2f),
			                        (1 - Mathf.Cos(succession - 1) * 0.1f * Mathf.PI) * 0.30f,
			                        0);
			
			//なんだかんだで位置だけつかみたいので、
			//ビューポートポジションを介して世界座標を取って、
			pos = mainCamera.WorldToViewportPoint(pos);
			pos = guiCamera.ViewportToWorldPoint(pos);
			pos.z = 0;
			
			//trasformにいれる
			transform.position = pos;
		}
	}
	
}
