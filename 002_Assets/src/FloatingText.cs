/*
 * Shows a text sprite chosen by name with a "Txt_" prefix over a character. It drifts to a random
 * point, grows from half to full size and tilts slightly, then destroys itself after the given
 * time.
 */
using UnityEngine;
using System;
using System.Collections;

// これは、キャラ上に出る「仲良くなる」とか「攻撃アップ」とかのテキスト
internal class FloatingText : MonoBehaviour
{
	[SerializeField] internal UISprite sprite;

	internal void SetText (string text, float time, int overlapNum)
	{
		MenuUtility.ChangeSpriteTexture (sprite, "Txt_"+text);
		sprite.alpha = 1;
		StartAnimation (time, 100, overlapNum);
	}

	internal void StartAnimation (float time, float height, int overlapNum)
	{
		// 上昇位置を決定
		Vector3 targetPos = transform.localPosition;
		// The rise is random between 0 and height, and the sideways shift between -height and
		// height; with SetText's height of 100 the text ends up to 100 up and 100 either side.
		targetPos += Vector3.up * UnityEngine.Random.Range (0, height) + Vector3.left * UnityEngine.Random.Range (-height, height);
		// Each overlapping text already shown drops this one 50 units lower, e.g. overlapNum 2
		// lowers it by 100.
		targetPos.y -= overlapNum*50;

		// この時点で表示されてる深度より手前に表示する
		targetPos.z = 1;

		transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
		// The move finishes in the first sixth of the lifetime, the scale-up in the first third
		// and the tilt in the first quarter, so the text stays still for the rest.
		iTween.MoveTo (gameObject, iTween.Hash ("position", targetPos, "time", time / 6, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (1.0f, 1.0f, 1.0f), "time", time / 3, "easetype", iTween.EaseType.linear));
		iTween.RotateBy (gameObject, iTween.Hash ("amount", Vector3.forward * UnityEngine.Random.Range (-0.03f, 0.03f), "time", time / 4, "easetype", iTween.EaseType.linear));

		StartCoroutine(DestroySelf(time));
	}

	internal IEnumerator DestroySelf (float wait)
	{
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(wait));
		Destroy (gameObject);
		yield return true;
	}
}
