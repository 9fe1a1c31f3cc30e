/*
 * Area-move icon variant. When a point just below the icon falls inside the player's character
 * controller bounds, with the radius temporarily doubled, it casts down onto the controller and
 * moves the icon to sit on the hit point.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class EvlatroEventIcon3D_Scene : EvlatroEventIcon3D {

	public override PointType type { get { return PointType.Scene; } }

	protected override void RePosision() {

		EvlatroContent content = ContentManager.NowContent as EvlatroContent;
		if(content == null) {
			return;
		}
		
		//あまりにもyが低い場合床当たり判定が上がるので、やりなおし
		//rayの場合、localPositionではない注意
		Vector3 rayPos = new Vector3(0, transform.localScale.y * 0.5f, 0);
		
		var characterController = content.player.characterController;
		
		float beforeSize = characterController.radius;
		// The doubled radius widens the bounds test; the original radius is restored afterwards.
		characterController.radius *= 2; //広げてみた
		RaycastHit hit;
		if(characterController.bounds.Contains(transform.position - rayPos)){
			// The ray starts 10 units above the icon and runs 11 units down, so it reaches 1 unit
			// below the icon; the icon is placed a quarter of its scaled height above the hit.
			if(characterController.Raycast(new Ray(transform.position + new Vector3(0,10,0), Vector3.down), out hit, 11)){
				transform.position = hit.point + (rayPos * 0.5f);
			}
		}
		characterController.radius = beforeSize;
		
	}
}
