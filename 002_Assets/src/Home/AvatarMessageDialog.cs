using System;
using System.Collections;
using UnityEngine;

internal class AvatarMessageDialog : MonoBehaviour
{
	/// <summary>吹き出しの種類</summary>
	internal enum Type
	{
		HomeFriend,
	}

	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Common/AvatarMessageDialog/AvatarMessageDialog";

	[SerializeField]
	private UILabel labelMessage;

	[SerializeField]
	private UISprite spriteWindow;

	/// <summary>吹き出しが押されたとき</summary>
	internal Action<AvatarMessageDialog> callBackClick;

	private Type type;
	private Camera sceneCamera;
	private Camera uiCamera;
	private Transform target;
	private Vector3 offset;
	private string defaultText;
	private float showTimeLeft;

	/// <summary>メッセージを表示しているか</summary>
	internal bool IsView { get; private set; }

	/// <summary>parent の下に作る</summary>
	internal static IEnumerator Create(MonoBehaviour owner, GameObject parent, Action<AvatarMessageDialog> onCreated)
	{
		AvatarMessageDialog dialog = MenuUtility.CreateFromPrefab<AvatarMessageDialog>(parent, PREFAB_NAME);
		yield return null;
		if (onCreated != null)
		{
			onCreated(dialog);
		}
	}

	/// <summary>avatar の上に出す (text: 常に出す文字, null で出さない)</summary>
	internal void Init(GameObject avatar, UIAtlas atlas, Type type, Camera sceneCamera, Camera uiCamera, string text)
	{
		this.type = type;
		this.sceneCamera = sceneCamera;
		this.uiCamera = uiCamera;
		this.target = (avatar != null) ? avatar.transform : null;
		this.offset = Vector3.zero;
		this.defaultText = text;
		if (spriteWindow != null && atlas != null)
		{
			spriteWindow.atlas = atlas;
		}
		SetText(text);
		IsView = false;
	}

	/// <summary>アバターの腰の位置 (+offset) に付ける</summary>
	internal void InitHipPosition(Component avatar, Vector3 offset)
	{
		this.target = (avatar != null) ? avatar.transform : this.target;
		this.offset = offset;
	}

	/// <summary>頭の位置 (+offset) に付ける</summary>
	internal void InitHeadPosition(GameObject head, Vector3 offset)
	{
		this.target = (head != null) ? head.transform : this.target;
		this.offset = offset;
	}

	/// <summary>message を time 秒出す</summary>
	internal void ShowDialoge(string message, float time)
	{
		SetText(message);
		showTimeLeft = time;
		IsView = true;
	}

	/// <summary>出しているメッセージを止める</summary>
	internal void StopShow()
	{
		showTimeLeft = 0f;
		IsView = false;
		SetText(defaultText);
	}

	private void SetText(string text)
	{
		if (labelMessage != null)
		{
			labelMessage.text = text ?? string.Empty;
			labelMessage.gameObject.SetActive(!string.IsNullOrEmpty(text));
		}
	}

	private void Update()
	{
		if (IsView)
		{
			showTimeLeft -= Time.deltaTime;
			if (showTimeLeft <= 0f)
			{
				StopShow();
			}
		}
	}

	private void LateUpdate()
	{
		if (target == null || sceneCamera == null || uiCamera == null)
		{
			return;
		}
		Vector3 viewport = sceneCamera.WorldToViewportPoint(target.position + offset);
		Vector3 position = uiCamera.ViewportToWorldPoint(viewport);
		position.z = transform.position.z;
		transform.position = position;
	}

	// NGUI のボタンから
	private void OnClick()
	{
		if (callBackClick != null)
		{
			callBackClick(this);
		}
	}
}
