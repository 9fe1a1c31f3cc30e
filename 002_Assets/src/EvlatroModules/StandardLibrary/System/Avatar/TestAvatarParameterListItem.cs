/*
 * One row of the avatar parameter list, bound to a single field group of the shared
 * AvatarInformation. Setup maps the row index to a parameter kind and part ids, hides the value
 * pair that the kind does not use, shows the current values and wires the four buttons. Button
 * presses and typed input all go through IncDecValue. It writes into the content's information,
 * lets Correct adjust the result and then shows the value that remains. Pair 0 edits a mesh or the
 * single value, and pair 1 edits a texture.
 */
using UnityEngine;
using System;

/// <summary>
/// 「アバターコンテンツ」のリスト項目
/// </summary>
sealed class TestAvatarParameterListItem : MonoBehaviour
{
	//パラメータの種類
	enum Param
	{
		/// <summary>
		/// Ignore marks a row index outside every range. Such a row shows 0 and hides both value
		/// pairs.
		/// </summary>
		Ignore,
		Model,
		BodyPart,
		ObjectPart,
		WeaponCategory,
		DisplayOff,
	}

	//プリファブ情報
	static internal int COUNT = 12;
	[SerializeField]
	internal int width, height;
	[SerializeField]
	UILabel nameLabel;
	[SerializeField]
	UILabel[] valueLabels = new UILabel[2];
	[SerializeField]
	UIButton[] decButtons = new UIButton[2], incButtons = new UIButton[2];
	[SerializeField]
	UIInput[] valueInputs = new UIInput[2];

	//参照メインコンテンツ
	TestAvatarContent refContent;
	//パラメータ種類
	Param paramType;
	//数値情報
	int[] partIds = new int[2];

	/// <summary>
	/// 初期化時に行う何か
	/// </summary>
	internal void Setup(TestAvatarContent content, int i)
	{
		//参照済
		refContent = content;

		//パラメータタイプ、nameLabel、ボタン、パラメータ情報取得
		//「名前」「デクリメントボタン」「数値表示」「数値入力」「インクリメントボタン」
		while (true)
		{
			// The loop runs once and exists only so that each range can break out. partIds[0] is
			// reduced past each range so it becomes the index inside the next one. Index 0 is the
			// Model row, and later ranges shift by offsets that include
			// AvatarDefinition.SkinVertex.
			int border = 1;
			//modelTypeは数値範囲情報に専用領域を使うので１項目
			partIds[0] = i;
			if (partIds[0] < border)
			{
				paramType = Param.Model;
				nameLabel.text = "Model";
				SetButtonActive(1, false);
				break;
			}
			partIds[0] -= border - AvatarDefinition.SkinVertex;
			//身体パーツは数値範囲情報が別なので9項目
			border = 9;
			if (partIds[0] < border)
			{
				paramType = Param.BodyPart;
				// partIds[1] keeps the texture part for pair 1, while partIds[0] becomes the mesh
				// that part uses. Pair 0 therefore edits the shared mesh and pair 1 edits the
				// part's texture.
				AvatarTexturePart atp = (AvatarTexturePart)partIds[0];
				nameLabel.text = "" + atp.ToString();
				partIds[1] = partIds[0];
				var currentMesh = atp.GetAvatarMesh();
				partIds[0] = (int)currentMesh;
				// When the previous texture part uses the same mesh, this row hides its mesh
				// controls, so that mesh is edited from only one row.
				int beforeIndex = (int)atp - 1;
				if (Utility.IsEnumDefined(typeof(AvatarTexturePart), beforeIndex))
				{
					var beforeMesh = ((AvatarTexturePart)beforeIndex).GetAvatarMesh();
					if (beforeMesh == currentMesh)
						SetButtonActive(0, false);
				}
				// The face row hides its texture pair.
				if (atp == AvatarTexturePart.Face)
					SetButtonActive(1, false);
				break;
			}
			partIds[0] -= border - AvatarDefinition.SkinVertex - 1;
			//装着パーツは数値範囲情報が別なので3項目
			border = 3;
			if (partIds[0] < border)
			{
				paramType = Param.ObjectPart;
				nameLabel.text = "" + ((AvatarObjectPart)partIds[0]).ToString();
				// Object parts index the mesh list and the texture list with the same id.
				partIds[1] = partIds[0];
				break;
			}
			partIds[0] -= border - AvatarDefinition.SkinVertex;
			//weaponCategoryは数値範囲情報が別なので1項目
			border = 1 + AvatarDefinition.SkinVertex;
			if (partIds[0] < border)
			{
				paramType = Param.WeaponCategory;
				nameLabel.text = "W-Type";
				SetButtonActive(1, false);
				break;
			}
			partIds[0] -= border - AvatarDefinition.SkinVertex;
			border = 1 + AvatarDefinition.SkinVertex;
			if (partIds[0] < border)
			{
				paramType = Param.DisplayOff;
				nameLabel.text = "DispOff";
				SetButtonActive(1, false);
				break;
			}
			partIds[0] -= border - AvatarDefinition.SkinVertex;
			//エラー
			Debug.LogError("wrong i=" + i);
			paramType = Param.Ignore;
			nameLabel.text = "-----";
			SetButtonActive(0, false);
			SetButtonActive(1, false);
			break;
		}

		//カウントを更新する
		IncDecValue(0, 0);
		IncDecValue(1, 0);

		//ボタンコールバック関数設定
		Utility.SetButtonFunction(decButtons[0], gameObject, "OnDecButton0Click", UIButtonMessage.Trigger.OnClick);
		Utility.SetButtonFunction(incButtons[0], gameObject, "OnIncButton0Click", UIButtonMessage.Trigger.OnClick);
		Utility.SetButtonFunction(decButtons[1], gameObject, "OnDecButton1Click", UIButtonMessage.Trigger.OnClick);
		Utility.SetButtonFunction(incButtons[1], gameObject, "OnIncButton1Click", UIButtonMessage.Trigger.OnClick);
	}

	//ボタンの表示状態を設定
	void SetButtonActive(int index, bool active)
	{
		// Shows or hides the label, both buttons and the input of one pair together.
		valueLabels[index].gameObject.SetActive(active);
		decButtons[index].gameObject.SetActive(active);
		incButtons[index].gameObject.SetActive(active);
		valueInputs[index].gameObject.SetActive(active);
	}

	//デック０ボタンコールバック
	void OnDecButton0Click(GameObject button)
	{
		IncDecValue(0, -1);
	}

	//インク０ボタンコールバック
	void OnIncButton0Click(GameObject button)
	{
		IncDecValue(0, +1);
	}

	//デック１ボタンコールバック
	void OnDecButton1Click(GameObject button)
	{
		IncDecValue(1, -1);
	}

	//インク１ボタンコールバック
	void OnIncButton1Click(GameObject button)
	{
		IncDecValue(1, +1);
	}

	//数値変更する
	void IncDecValue(int index, int add, int? set = null)
	{
		// A set value replaces the field; otherwise add is applied to it. The field is read back
		// after Correct runs, so the display shows the corrected value rather than the requested
		// one.
		switch (paramType)
		{
			default:
				throw new Exception("wrong type=" + paramType);
			case Param.Ignore:
				int reset = 0;
				valueInputs[index].value = reset.ToString();
				valueLabels[index].text = reset.ToString();
				break;
			case Param.Model:
				if (set != null)
					refContent.information.modelType = (AvatarModelType)(set.Value);
				else
					refContent.information.modelType += add;
				refContent.information.Correct();
				int modelId = (int)refContent.information.modelType;
				valueInputs[index].value = modelId.ToString();
				// The input shows the integer, while the label shows the enum name for that
				// integer.
				valueLabels[index].text = ((AvatarModelType)modelId).ToString();
				break;
			case Param.BodyPart:
				// partIds[index] selects the mesh id for pair 0 and the texture part for pair 1.
				int partId0 = partIds[index];
				if (index == 0)
				{
					if (set != null)
						refContent.information.bodyMeshId[partId0] = set.Value;
					else
						refContent.information.bodyMeshId[partId0] += add;
					refContent.information.Correct();
					var partMeshId0 = refContent.information.bodyMeshId[partId0];
					valueInputs[index].value = partMeshId0.ToString();
					valueLabels[index].text = partMeshId0.ToString();
				}
				else
				{
					if (set != null)
						refContent.information.bodyTextureId[partId0] = set.Value;
					else
						refContent.information.bodyTextureId[partId0] += add;
					refContent.information.Correct();
					var partMeshId1 = refContent.information.bodyTextureId[partId0];
					valueInputs[index].value = partMeshId1.ToString();
					valueLabels[index].text = partMeshId1.ToString();
				}
				break;
			case Param.ObjectPart:
				int partId = partIds[index];
				if (index == 0)
				{
					if (set != null)
						refContent.information.objectMeshId[partId] = set.Value;
					else
						refContent.information.objectMeshId[partId] += add;
					refContent.information.Correct();
					var partMeshObjId = refContent.information.objectMeshId[partId];
					valueInputs[index].value = partMeshObjId.ToString();
					valueLabels[index].text = partMeshObjId.ToString();
				}
				else
				{
					if (set != null)
						refContent.information.objectTextureId[partId] = set.Value;
					else
						refContent.information.objectTextureId[partId] += add;
					refContent.information.Correct();
					var partMeshObjId = refContent.information.objectTextureId[partId];
					valueInputs[index].value = partMeshObjId.ToString();
					valueLabels[index].text = partMeshObjId.ToString();
				}
				break;
			case Param.WeaponCategory:
				{
					if (set != null)
						refContent.information.weaponCategory = (WeaponCategory)(set.Value);
					else
						refContent.information.weaponCategory += add;
					refContent.information.Correct();
					int id = (int)refContent.information.weaponCategory;
					valueInputs[index].value = id.ToString();
					valueLabels[index].text = ((WeaponCategory)id).ToString();
				}
				break;
			case Param.DisplayOff:
				{
					if (set != null)
						refContent.information.displayOffParts = (AccessoryDisplayOffParts)(set.Value);
					else
						refContent.information.displayOffParts += add;
					refContent.information.Correct();
					int id = (int)refContent.information.displayOffParts;
					valueInputs[index].value = id.ToString();
					valueLabels[index].text = ((AccessoryDisplayOffParts)id).ToString();
				}
				break;
		}
	}

	//入力フィールド０更新時
	void OnValue0Update()
	{
		// Non-numeric text makes int.Parse throw, and the empty catch discards the exception,
		// leaving information and displays unchanged. Exceptions from IncDecValue are discarded
		// the same way.
		int index = 0;
		var value = valueInputs[index].value;
		try
		{
			var newValue = int.Parse(value);
			IncDecValue(index, 0, newValue);
		}
		catch { }
	}

	//入力フィールド１更新時
	void OnValue1Update()
	{
		int index = 1;
		var value = valueInputs[index].value;
		try
		{
			var newValue = int.Parse(value);
			IncDecValue(index, 0, newValue);
		}
		catch { }
	}
}
