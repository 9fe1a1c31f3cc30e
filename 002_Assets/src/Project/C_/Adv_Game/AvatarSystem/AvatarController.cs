using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class AvatarController : MonoBehaviour
{
	AvatarInformation mInformation;
	bool mVisible = true;
	bool mVisibleWeapon = true;
	float mSpeed = 1f;
	readonly Dictionary<AvatarObjectPart, RuntimeAnimatorController> controllers = new Dictionary<AvatarObjectPart, RuntimeAnimatorController>();
	readonly Dictionary<string, int> integers = new Dictionary<string, int>();

	/// <summary>モデルを作っている途中か.</summary>
	internal bool Loading { get; private set; }

	/// <summary>アバターの装備情報.</summary>
	internal AvatarInformation Information
	{
		get { return mInformation; }
		set { mInformation = new AvatarInformation(value); }
	}

	/// <summary>アバターを作り, 出来たら callback を呼ぶ.</summary>
	internal static void Create(AvatarInformation info, Action<AvatarController> callback, bool callImmediate = true)
	{
		GameObject obj = new GameObject(AvatarDefinition.AVATAR_ROOT_NAME);
		AvatarController controller = obj.AddComponent<AvatarController>();
		controller.Information = info;
		AvatarInformation.GetStaticMonoBehaviour().StartCoroutine(controller.GenerateAsync(callback));
	}

	/// <summary>装備情報からモデルを作り直す.</summary>
	internal IEnumerator GenerateAsync(Action<AvatarController> callback)
	{
		Loading = true;
		GameObject[] objects = null;
		bool isDone = false;
		yield return AvatarInformation.GetStaticMonoBehaviour().StartCoroutine(mInformation.Generate(objs =>
		{
			objects = objs;
			isDone = true;
		}));
		while (!isDone)
		{
			yield return null;
		}

		CleanAvatar();
		if (objects != null)
		{
			foreach (AvatarObjectPart part in new[] { AvatarObjectPart.Body, AvatarObjectPart.Weapon })
			{
				GameObject obj = objects[(int)part];
				if (obj == null)
				{
					continue;
				}
				obj.name = part.ToString();
				obj.transform.parent = transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localRotation = Quaternion.identity;
			}
		}
		Visible = mVisible;
		VisibleWeapon = mVisibleWeapon;
		Speed = mSpeed;
		Loading = false;
		if (callback != null)
		{
			callback(this);
		}
	}

	/// <summary>アバターのモデルを捨てる.</summary>
	internal void CleanAvatar()
	{
		foreach (AvatarObjectPart part in new[] { AvatarObjectPart.Body, AvatarObjectPart.Weapon })
		{
			GameObject obj = GetPartObject(part);
			if (obj != null)
			{
				obj.transform.parent = null;
				Destroy(obj);
			}
		}
		controllers.Clear();
	}

	/// <summary>複製 (モデルごと).</summary>
	internal AvatarController Clone()
	{
		GameObject obj = (GameObject)Instantiate(gameObject);
		AvatarController clone = obj.GetComponent<AvatarController>();
		clone.mInformation = new AvatarInformation(mInformation);
		clone.mVisible = mVisible;
		clone.mVisibleWeapon = mVisibleWeapon;
		clone.mSpeed = mSpeed;
		foreach (KeyValuePair<AvatarObjectPart, RuntimeAnimatorController> pair in controllers)
		{
			clone.controllers[pair.Key] = pair.Value;
		}
		foreach (KeyValuePair<string, int> pair in integers)
		{
			clone.integers[pair.Key] = pair.Value;
		}
		return clone;
	}

	GameObject GetPartObject(AvatarObjectPart part)
	{
		Transform child = transform.Find(part.ToString());
		return child == null ? null : child.gameObject;
	}

	/// <summary>部位の Animator.</summary>
	internal Animator GetAnimator(AvatarObjectPart part)
	{
		GameObject obj = GetPartObject(part);
		return obj == null ? null : obj.GetComponent<Animator>();
	}

	/// <summary>身体の Animator.</summary>
	internal Animator GetDefaultAnimator()
	{
		return GetAnimator(AvatarObjectPart.Body);
	}

	/// <summary>部位に設定したアニメーターコントローラ.</summary>
	internal RuntimeAnimatorController GetController(AvatarObjectPart part)
	{
		RuntimeAnimatorController controller;
		return controllers.TryGetValue(part, out controller) ? controller : null;
	}

	/// <summary>身体のアニメーターコントローラ (設定すると身体と武器に).</summary>
	internal RuntimeAnimatorController controller
	{
		get { return GetController(AvatarObjectPart.Body); }
		set
		{
			controllers[AvatarObjectPart.Body] = value;
			controllers[AvatarObjectPart.Weapon] = value;
		}
	}

	internal IEnumerator SetController(AvatarControllerType type, Action<RuntimeAnimatorController> callback, bool immediateUnload = true)
	{
		return SetController(type, string.Empty, callback);
	}

	/// <summary>読み込み済みのコントローラを身体と武器に設定する.</summary>
	internal void SetController(RuntimeAnimatorController controller)
	{
		controllers[AvatarObjectPart.Body] = controller;
		controllers[AvatarObjectPart.Weapon] = controller;
	}

	/// <summary>コントローラを読み込んで身体と武器に設定する.</summary>
	internal IEnumerator SetController(AvatarControllerType type, string exParam, Action<RuntimeAnimatorController> callback)
	{
		RuntimeAnimatorController loaded = null;
		bool isDone = false;
		yield return AvatarInformation.GetStaticMonoBehaviour().StartCoroutine(mInformation.LoadController(type, exParam, rac =>
		{
			loaded = rac;
			isDone = true;
		}, true));
		while (!isDone)
		{
			yield return null;
		}
		controllers[AvatarObjectPart.Body] = loaded;
		controllers[AvatarObjectPart.Weapon] = loaded;
		integers.Clear();
		if (callback != null)
		{
			callback(loaded);
		}
	}

	/// <summary>表示.</summary>
	internal bool Visible
	{
		get { return mVisible; }
		set
		{
			mVisible = value;
			SetRenderersEnabled(AvatarObjectPart.Body, value);
			SetRenderersEnabled(AvatarObjectPart.Weapon, value && mVisibleWeapon);
		}
	}

	/// <summary>武器の表示.</summary>
	internal bool VisibleWeapon
	{
		get { return mVisibleWeapon; }
		set
		{
			mVisibleWeapon = value;
			SetRenderersEnabled(AvatarObjectPart.Weapon, value && mVisible);
		}
	}

	void SetRenderersEnabled(AvatarObjectPart part, bool enabled)
	{
		GameObject obj = GetPartObject(part);
		if (obj == null)
		{
			return;
		}
		foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = enabled;
		}
	}

	/// <summary>身体のメッシュ.</summary>
	internal SkinnedMeshRenderer BodyRenderer
	{
		get
		{
			GameObject obj = GetPartObject(AvatarObjectPart.Body);
			return obj == null ? null : obj.GetComponentInChildren<SkinnedMeshRenderer>();
		}
	}

	/// <summary>骨 (ジョイント) の Transform.</summary>
	internal Transform GetJoint(string jointName)
	{
		GameObject obj = GetPartObject(AvatarObjectPart.Body);
		return obj == null ? null : AvatarInformation.GetJoint(obj, jointName, false);
	}

	/// <summary>アニメーションの速さ (全部位).</summary>
	internal float Speed
	{
		get { return mSpeed; }
		set
		{
			mSpeed = value;
			ForEachAnimator(animator => animator.speed = value);
		}
	}

	/// <summary>ルートモーションの移動量.</summary>
	internal Vector3 DeltaPosition
	{
		get
		{
			Animator animator = GetDefaultAnimator();
			return animator == null ? Vector3.zero : animator.deltaPosition;
		}
	}

	/// <summary>ルートモーションの回転量.</summary>
	internal Quaternion DeltaRotation
	{
		get
		{
			Animator animator = GetDefaultAnimator();
			return animator == null ? Quaternion.identity : animator.deltaRotation;
		}
	}

	void ForEachAnimator(Action<Animator> action)
	{
		foreach (AvatarObjectPart part in new[] { AvatarObjectPart.Body, AvatarObjectPart.Weapon })
		{
			Animator animator = GetAnimator(part);
			if (animator != null)
			{
				action(animator);
			}
		}
	}

	/// <summary>身体のアニメーション状態.</summary>
	internal AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
	{
		Animator animator = GetDefaultAnimator();
		return animator == null ? new AnimatorStateInfo() : animator.GetCurrentAnimatorStateInfo(layerIndex);
	}

	/// <summary>状態を再生する (全部位).</summary>
	internal void Play(string stateName)
	{
		ForEachAnimator(animator => animator.Play(stateName));
	}

	internal void SetInteger(string name, int value)
	{
		integers[name] = value;
		ForEachAnimator(animator => animator.SetInteger(name, value));
	}

	internal int GetInteger(string name)
	{
		int value;
		return integers.TryGetValue(name, out value) ? value : 0;
	}

	internal void SetBool(string name, bool value)
	{
		ForEachAnimator(animator => animator.SetBool(name, value));
	}

	internal bool GetBool(string name)
	{
		Animator animator = GetDefaultAnimator();
		return animator != null && animator.GetBool(name);
	}

	internal void SetFloat(string name, float value)
	{
		ForEachAnimator(animator => animator.SetFloat(name, value));
	}

	internal void SetTrigger(string name)
	{
		ForEachAnimator(animator => animator.SetTrigger(name));
	}

	internal void ResetTrigger(string name)
	{
		ForEachAnimator(animator => animator.ResetTrigger(name));
	}
}
