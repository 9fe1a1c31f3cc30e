/*
 * Test screen that builds an avatar from an editable AvatarInformation and lets the user move it,
 * push it back and rotate it with three direction pads. OnInitialize lays out the parameter list
 * items, hooks each pad's OnUpdate to its handler and sets the initial pose. The pose lives in
 * lastPosition and lastRotation. Every handler edits these values and then UpdateAvatarPosition
 * copies them onto the avatar, which does nothing while no avatar exists. OnCreateButtonClick
 * replaces the avatar asynchronously and reapplies pose, animation and visibility once its
 * controller is set.
 */
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// テスト用の「アバターコンテンツ」
/// </summary>
sealed class TestAvatarContent : StandardContentAdapterForNGUI
{
	#region プリファブが保持するデータ

	//キャラの位置
	[SerializeField]
	GameObject avatarAnchor;
	//矢印キー
	[SerializeField]
	TestDirectionalButton positionButton, distanceButton, rotationButton;
	//地面
	[SerializeField]
	GameObject plane;
	//パラメータ画面
	[SerializeField]
	GameObject parameterParent, parameterPrefab;
	//アバター情報
	[SerializeField]
	internal AvatarInformation information;
	//アバターアニメーションの強制変更用（どんなパラメータ変更も受け付けなくなる）
	[SerializeField]
	internal RuntimeAnimatorController forceController;

	#endregion

	#region 内部パラメータ

	//情報
	[System.Reflection.Obfuscation(Exclude = true)]
	static internal readonly bool INTERNAL_RESOURCE = true;
	[System.Reflection.Obfuscation(Exclude = true)]
	static internal readonly string PREFAB_NAME = "Test/System/Avatar/TestAvatarContent/TestAvatarContent";
	//アバターインスタンス
	AvatarController avatar;
	//アニメ種類
	int anime;
	//ズーム
	bool zoom;
	//表示非表示
	bool visibleDisplay = true;
	//最後に操作されたポジション
	Vector3 lastPosition = Vector3.zero, lastRotation = Vector3.zero;

	#endregion

	#region コールバック

	/// <summary>
	/// <see cref="StandardContentAdapterForNGUI.OnInitialize"/>
	/// </summary>
	public override void OnInitialize(object delivery)
	{
		//基底
		base.OnInitialize(delivery);

		//BGMをすべて停止
		SoundUtility.StopAllBGM();

		//パラメータ画面のリストを生成
		var count = TestAvatarParameterListItem.COUNT;
		// Lays out COUNT items in a centered column. With COUNT 12, count/2 is 6, so item 0 sits
		// at y = 6·height − height/2 and item 11 at −(5·height + height/2). Both x and height/2
		// use integer division.
		for (int i = 0; i < count; i++)
		{
			//生成
			var item = Utility.Instantiate(parameterParent, parameterPrefab);
			var itemp = item.GetComponent<TestAvatarParameterListItem>();
			//ソートして位置変更
			var width = itemp.width;
			var height = itemp.height;
			item.transform.localPosition = new Vector3(-width / 2, -((i - (count / 2)) * height + (height / 2)), 0);
			//セットアップ
			itemp.Setup(this, i);
		}

		//十字キー
		positionButton.Setup("P");
		positionButton.OnUpdate += onPositionCallback;
		distanceButton.Setup("D");
		distanceButton.OnUpdate += onDistanceCallback;
		rotationButton.Setup("R");
		rotationButton.OnUpdate += onRotationCallback;

		//初期設定
		ResetPosition(true, true, true);
	}

	/// <summary>
	/// <see cref="StandardContentAdapterForNGUI.OnFinalize"/>
	/// </summary>
	public override void OnFinalize()
	{
		//基底
		base.OnFinalize();

		//アバター削除
		if (avatar != null)
			Destroy(avatar.gameObject);
	}

	void Update()
	{
	}

	//終了ボタン押下時
	void OnExitButtonClick(GameObject button)
	{
		Debug.Log("OnExitButtonClick");
		ContentManager.ReqChangeContentFromClass(typeof(TitleContent));
	}

	//作成ボタン押下時
	void OnCreateButtonClick(GameObject button)
	{
		Debug.Log("OnCreateButtonClick");

		//アバター削除
		if (avatar != null)
			Destroy(avatar.gameObject);

		//共通設定関数
		System.Action commonSetFunc = delegate
		{
			// Runs only after a controller is in place, either directly or from the coroutine
			// callback, so the pose, animation and visibility updates reach an avatar that is
			// ready.
			avatar.name = "TestAvatar";
			Utility.SetParent(avatarAnchor, avatar.gameObject);
			//位置関連の情報を更新
			avatar.transform.localScale = new Vector3(320, 320, 320);
			Utility.SetLayerRecursively(avatar.gameObject, avatarAnchor.layer);
			UpdateAvatarPosition();
			UpdateAvatarAnime();
			UpdateAvatarVisible();
			//アニメーションイベントレシーバアタッチ
			AttachAnimationEventReceiver();
		};

		//アバター作成
		AvatarController.Create(information, delegate(AvatarController ctrl)
		{
			// avatar is assigned only when Create calls back. Until then, the update methods find
			// no live avatar and return.
			avatar = ctrl;
			//ユーザコントローラー指定ありなら
			if (forceController != null)
			{
				//コントローラーを強制的に変更
				avatar.SetController(forceController);
				//共通設定関数
				commonSetFunc();
			}
			else
			{
				// The coroutine runs on this component, so it stops if this content is disabled or
				// destroyed before the controller finishes.
				StartCoroutine(avatar.SetController(AvatarControllerType.Test, rtc =>
				{
					//共通設定関数
					commonSetFunc();
				}));
			}
		});
	}

	//アニメイベントレシーバをアバターのすべてのAnimatorにアタッチ
	internal void AttachAnimationEventReceiver()
	{
		if (avatar != null)
		{
			var animators = avatar.GetComponentsInChildren<Animator>();
			foreach (var animator in animators)
			{
				// Adds the receiver only where it is missing, so calling this again does not stack
				// duplicates.
				if (animator.gameObject.GetComponent<CharacterMakeContentAnimationEventReceiver>() == null)
				{
					animator.gameObject.AddComponent<CharacterMakeContentAnimationEventReceiver>();
				}
			}
		}
	}

	//アニメボタン押下時
	void OnAnimeButtonClick(GameObject button)
	{
		Debug.Log("OnAnimeButtonClick");
		// Cycles the motion value through 0 to 3, wrapping back to 0 after 3.
		anime++;
		if (anime > 3)
			anime = 0;
		UpdateAvatarAnime();
	}

	//アニメをアバターに反映
	void UpdateAvatarAnime()
	{
		//情報
		if (avatar == null)
			return;

		//force指定有りならだめ
		if (forceController != null)
			return;

		//反映
		avatar.SetInteger("motion", anime);
		avatar.SetInteger("weapon category", (int)information.weaponCategory);
	}

	//Push to "All"ボタン押下時
	void OnAnimeAllButtonClick(GameObject button)
	{
		Debug.Log("OnAnimeAllButtonClick");
	}

	//表示非表示ボタン押下時
	void OnDisplayVisibleButtonClick(GameObject button)
	{
		Debug.Log("OnDisplayVisibleButtonClick");
		visibleDisplay = !visibleDisplay;
		UpdateAvatarVisible();
		// The ground plane follows the same toggle as weapon visibility.
		plane.SetActive(visibleDisplay);
	}

	//avatarの状態を反映
	void UpdateAvatarVisible()
	{
		//情報
		if (avatar == null)
			return;

		//反映
		avatar.VisibleWeapon = visibleDisplay;
	}

	//カメラリセットボタン押下時
	void OnCameraResetButtonClick(GameObject button)
	{
		Debug.Log("OnCameraResetButtonClick");
		// Toggles zoom and then applies a full reset, so each press alternates between the
		// zoomed-out framing and the head-centred framing.
		zoom = !zoom;
		ResetPosition(true, true, true);
	}

	//ポジションコールバック
	void onPositionCallback(bool center, int x, int y)
	{
		// The pad reports y = -1 for up, so negating it moves the avatar up by 0.05 per press.
		// Center resets only x and y.
		if (center)
		{
			ResetPosition(true, false, false);
		}
		else
		{
			//移動量
			var move = 0.05f;
			//加算
			lastPosition += new Vector3(move * x, move * -y, 0);
			//反映
			UpdateAvatarPosition();
		}
	}

	//ディスタンスコールバック
	void onDistanceCallback(bool center, int x, int y)
	{
		// Up (y = -1) adds 0.05 to z and down subtracts 0.05. Center resets only z.
		if (center)
		{
			ResetPosition(false, true, false);
		}
		else
		{
			//移動量
			var move = 0.05f;
			//加算
			lastPosition += new Vector3(0, 0, move * -y);
			//反映
			UpdateAvatarPosition();
		}
	}

	//ローテーションコールバック
	void onRotationCallback(bool center, int x, int y)
	{
		if (center)
		{
			ResetPosition(false, false, true);
		}
		else
		{
			//回転量
			var rot = 5f;
			//加算
			lastRotation.x += rot * y;
			// Up subtracts 5 degrees from the x angle, and right subtracts 5 degrees from the y
			// angle.
			lastRotation.y += rot * -x;
			//反映
			UpdateAvatarPosition();
		}
	}

	//リセットポジション
	void ResetPosition(bool isPosition, bool isDistance, bool isRotation)
	{
		//位置情報
		var lastPositionZoomOut = new Vector3(0, -1, 4);
		// Without zoom, or without an avatar or head joint, the target is the fixed zoomed-out
		// point (0,-1,4).
		var temp = lastPositionZoomOut;
		if (zoom)
		{
			if (avatar != null)
			{
				//位置情報
				var transform = avatar.GetJoint(AvatarDefinition.BoneName.Bip001_HeadNub);
				if (transform != null)
				{
					// The root sits at lastPosition, so pos is the head's offset from the root.
					// Subtracting that offset from (0,0,0.8) gives a root position that puts the
					// head at (0,0,0.8) under the current rotation.
					var pos = transform.position - lastPosition;
					var newPos = new Vector3(0, 0, 0.8f) - pos;
					temp = newPos;
				}
			}
		}

		//位置情報
		if (isPosition)
		{
			// Only the flagged components are taken from the target, so each pad's center button
			// resets just its own axes.
			lastPosition.x = temp.x;
			lastPosition.y = temp.y;
		}
		//距離情報
		if (isDistance)
		{
			lastPosition.z = temp.z;
		}
		//回転情報
		if (isRotation)
		{
			lastRotation = new Vector3(0, 180, 0);
		}
		//反映
		UpdateAvatarPosition();

		//地面の位置
		plane.transform.position = lastPositionZoomOut;
	}

	//アバターのポジションを反映
	void UpdateAvatarPosition()
	{
		//情報
		if (avatar == null)
			return;

		//反映
		avatar.transform.position = lastPosition;
		// Euler angles here are in degrees. The reset value (0,180,0) turns the avatar half around
		// the y axis.
		avatar.transform.rotation = Quaternion.Euler(lastRotation);
	}

	#endregion
}
