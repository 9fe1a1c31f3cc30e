/*
 * Rotating selection cursor that attaches itself to the chosen ability icon and clones a particle
 * effect under that icon. Create instantiates the prefab, loads a default effect if none is set,
 * and leaves the cursor inactive until a target is given. Update turns objectCursor one full
 * circle every rotateTime seconds, in the direction chosen by the enum's sign.
 */
using System;
using System.Collections;
using UnityEngine;

/** アビリティの選択中に呼び出されるカーソル */
public class DeckMakeAbilitySelectCursor : MonoBehaviour {
	/// <summary>
	/// The enum values are used directly as the sign of the Z angle.
	/// </summary>
	private enum RotateDirection {Right = -1, Left = 1}
	
	[SerializeField]
	private GameObject objectCursor;
	[SerializeField]
	private GameObject prefabEffect;
	[SerializeField]
	private float rotateTime = 10f;
	[SerializeField]
	private RotateDirection rotateDirection = RotateDirection.Right;


	private DeckMakeAbilityIcon targetAbilityIcon;
	private float elapsedTime = 0f;
	ParticleSystem particleEffect;



	internal static readonly string FILE_NAME = "DeckMakeAbilitySelectCursor";

	internal DeckMakeAbilityIcon TargetAbilityIcon {
		get {
			return targetAbilityIcon;
		}
	}

	/// <summary>
	/// Contains no real wait: the whole body runs on the first step of the iterator.
	/// </summary>
	internal static IEnumerator Create(DeckMakeAdditionalContent additionalContent, GameObject parent, Action<DeckMakeAbilitySelectCursor> onFinished) {
		// Instantiate -->
		DeckMakeAbilitySelectCursor cursor = null;
		cursor = Utility.Instantiate<DeckMakeAbilitySelectCursor>(parent, additionalContent.prefabSelectCursor);

		if (parent != null) {
			Utility.SetLayerRecursively(cursor.gameObject, parent.layer);
		}

		cursor.Init();

		// 初期化処理

		cursor.gameObject.name = "SelectCursor";
		cursor.gameObject.transform.localPosition = Vector3.zero;
		cursor.gameObject.SetActive(false);

		if (onFinished != null) {
			onFinished.Invoke(cursor);
		}
		yield break;
		// <-- Instantiate
	}

	internal void Init() {
		// Loads the fallback effect only when the inspector field is empty.
		Utility.IfNullGetResource(ref prefabEffect, "System/Effect/touch_select07");
	}

	private void Update() {

		//0 ～ 1
		elapsedTime += Time.deltaTime;
		float rotateRatio = elapsedTime / rotateTime;
		// Reduces the ratio into (0, 1]: with rotateTime 10 and elapsed 25, the ratio 2.5 becomes
		// 0.5, giving z = -180 for Right.
		for (; rotateRatio > 1f; --rotateRatio) {
			/* noop */
		}


		float z = (int) rotateDirection * 360f * rotateRatio;
		objectCursor.transform.localEulerAngles = new Vector3(0f, 0f, z);

		// Wrapping elapsedTime keeps it from growing without bound; the loop above still handles a
		// single frame longer than rotateTime.
		if (elapsedTime > rotateTime) {
			elapsedTime -= rotateTime;
		}
	}

	internal void SetTargetAbilityIcon(DeckMakeAbilityIcon abilityIcon) {
		// Any previous effect is destroyed before retargeting, so at most one effect exists.
		targetAbilityIcon = abilityIcon;

		if (particleEffect != null) {
			MenuUtility.Destroy(particleEffect.gameObject);
			particleEffect = null;
		}

		bool active = (abilityIcon != null);
		if (active) {
			// The cursor becomes a child of the icon and takes its layer; a null target only hides
			// the cursor.
			Utility.SetParent(abilityIcon.gameObject, this.gameObject);
			Utility.SetLayerRecursively(this.gameObject, abilityIcon.gameObject.layer);
			SetEffectActive(true);
		}
		this.gameObject.SetActive(active);
	}

	internal void SetEffectActive(bool active) {
		// Asking for an effect that already exists does nothing; any other call destroys the
		// current effect first.
		bool hasEffect = (particleEffect != null);
		if (active && hasEffect) {
			return;
		}
		
		if (particleEffect != null) {
			MenuUtility.Destroy(particleEffect.gameObject);
			particleEffect = null;
		}

		if (active && targetAbilityIcon != null) {

			// The effect is cloned under the target icon, not under the cursor, so it is not
			// parented to the cursor object.
			particleEffect = MenuUtility.Clone<ParticleSystem>(targetAbilityIcon.gameObject, prefabEffect);
			particleEffect.Play();
			particleEffect.gameObject.SetActive(true);
		}
	}
}
