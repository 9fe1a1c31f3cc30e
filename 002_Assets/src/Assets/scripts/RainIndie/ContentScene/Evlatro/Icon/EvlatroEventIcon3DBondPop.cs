/*
 * Shows a number popup and spawns an effect under its panel. init is for the plain case;
 * battle_init also ties the popup to a world object. For either to change Start's behaviour, it
 * must be called before Start runs. In battle, Update follows the target through the main and GUI
 * cameras and destroys the popup once the target is gone.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public sealed class EvlatroEventIcon3D_BondPop : MonoBehaviour {

	[SerializeField] private UIPanel mPanel;
	[SerializeField] private UISprite mIconSprite;
	[SerializeField] private MenuNumberSprite mNumSprite;

	[SerializeField] private GameObject mEffectPrefab;

	private bool isBattle;
	private GameObject attachObj;

	internal void init(int num) {
		
		mNumSprite.Value = num;
	}

	internal void battle_init( GameObject attachObj, int num ) {
		isBattle = true;
		mNumSprite.Value = num;
		this.attachObj = attachObj;
	}

	public IEnumerator Start () {
		if(!isBattle) {
			// Only the non-battle popup waits one second before the effect appears.
			yield return new WaitForSeconds( 1.0f );
		}
		var effectObj = Utility.Instantiate(mPanel.gameObject, mEffectPrefab);
		effectObj.transform.localPosition = Vector3.zero;
		// Inverts the panel's scale: a panel scale of 0.5 gives the effect 2, so the effect keeps
		// its prefab size relative to the panel's parent.
		effectObj.transform.localScale = new Vector3(1.0f / mPanel.transform.localScale.x, 1.0f / mPanel.transform.localScale.y, 1.0f / mPanel.transform.localScale.z);
	}

	public void Update() {
		if(isBattle) {
			if(attachObj != null) {
				var manager = MissionController.Instance;
				// Follows a point half a unit above the target, mapped through viewport
				// coordinates from the main camera to the GUI camera.
				Vector3 pos = attachObj.transform.position + Vector3.up * 0.5f;
				pos = manager.mainCamera.WorldToViewportPoint( pos );
				pos = manager.guiCamera.ViewportToWorldPoint( pos );
				transform.position = pos;
			} else {
				Destroy(gameObject);
			}
		}
	}

	private void OnDestroy() {
		mEffectPrefab = null;
	}
}
