using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 募集掲示板のレコード
/// </summary>
[System.Serializable]
internal sealed class GuildContentRecordInviteBoard : MenuRecordBase
{
	[SerializeField] internal UILabel labelCategory;
	[SerializeField] internal UILabel labelName;
	[SerializeField] internal UILabel labelMemberNumTitle;
	[SerializeField] internal UILabel labelMemberNumValue;
	[SerializeField] internal MenuNumberSprite numberLv;
	[SerializeField] internal UILabel labelPolicyTitle;
	[SerializeField] internal UILabel labelPolicyValue;
	[SerializeField] internal UILabel labelLeaderTitle;
	[SerializeField] internal UILabel labelLeaderValue;
	[SerializeField] internal UILabel labelMessage;

	internal GuildRecruitingMessageData data;
	internal bool isDispTypeFree;

	internal void Init(GuildRecruitingMessageData data, bool isDispTypeFree)
	{
		this.data = data;
		this.isDispTypeFree = isDispTypeFree;
		GuildCategoryData category = data.categoryData;
		GuildPolicyData policy = data.policyData;
		labelCategory.text = category != null ? category.name : string.Empty;
		labelName.text = data.name;
		labelMemberNumValue.text = data.member_max > 0 ? data.member_count + "/" + data.member_max : data.member_count.ToString();
		numberLv.Value = data.guild_level;
		labelPolicyValue.text = policy != null ? policy.name : string.Empty;
		labelLeaderValue.text = data.leader_name;
		labelMessage.text = data.message;
	}

	/// <summary>
	/// タップ：無所属なら詳細 (入部申請) ダイアログを開く
	/// </summary>
	internal IEnumerator OnClickRecord()
	{
		if (!isDispTypeFree)
		{
			yield break;
		}
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		GuildContentDialogInviteBoardDetail dialog = content != null ? content.GetComponentInChildren<GuildContentDialogInviteBoardDetail>() : null;
		if (dialog != null)
		{
			dialog.Init(this);
			dialog.ReqDispIn();
		}
	}
}

/// <summary>
/// 会議室の書き込みレコード
/// </summary>
[System.Serializable]
internal sealed class GuildContentRecordMeeting : MenuRecordBase
{
	[SerializeField] private UILabel labelName;
	[SerializeField] private UILabel labelMessage;
	[SerializeField] private GameObject groupRes;

	internal GuildBoardMessageData data;

	internal void Init(GuildBoardMessageData data)
	{
		this.data = data;
		labelName.text = data.char_name;
		labelMessage.text = data.message;
		if (groupRes != null)
		{
			groupRes.SetActive(data.res_id != 0);
		}
	}
}

/// <summary>
/// 活動ログのレコード
/// </summary>
[System.Serializable]
internal sealed class GuildContentRecordLog : MenuRecordBase
{
	[SerializeField] private UILabel labelMessage;
	[SerializeField] private UILabel labelTime;

	internal GuildLogData data;

	internal void Init(GuildLogData data)
	{
		this.data = data;
		labelMessage.text = data.message;
		if (labelTime != null)
		{
			labelTime.text = data.created_at != null ? MenuUtility.GetBeforeTimeString(data.created_at) : string.Empty;
		}
	}
}

/// <summary>
/// 分野・方針の選択ダイアログ
/// </summary>
[System.Serializable]
internal sealed class GuildContentDialogSelectCategoryPolicy : MonoBehaviour, IMenuDisp
{
	internal enum DispType
	{
		SelectCategory,
		SelectPolicy,
	}

	internal enum Result
	{
		None,
		Decide,
		Cancel,
	}

	[SerializeField] private MenuTween tween;
	[SerializeField] private GameObject groupTitleCategory;
	[SerializeField] private GameObject groupTitlePolicy;
	/// <summary>一行 (名前のラベル, ボタン: OnClickRecord へ)</summary>
	[SerializeField] internal GameObject recordRow;

	private DispType dispType;
	private readonly List<DatabaseData> listData = new List<DatabaseData>();
	private readonly List<GameObject> rows = new List<GameObject>();

	/// <summary>選べる行 (分野または方針のマスター)</summary>
	internal List<DatabaseData> ListData { get { return listData; } }

	internal Result GetResult { get; private set; }

	/// <summary>決めた行 (GuildCategoryData / GuildPolicyData、取り消しなら null)</summary>
	internal DatabaseData SelectData { get; private set; }

	internal void Init(DispType dispType, DatabaseData nowData)
	{
		this.dispType = dispType;
		GetResult = Result.None;
		SelectData = nowData;
		listData.Clear();
		if (dispType == DispType.SelectCategory)
		{
			listData.AddRange(Database<GuildCategoryDatabase, GuildCategoryData>.AllDataToArray);
		}
		else
		{
			listData.AddRange(Database<GuildPolicyDatabase, GuildPolicyData>.AllDataToArray);
		}
		foreach (GameObject row in rows)
		{
			Destroy(row);
		}
		rows.Clear();
		foreach (DatabaseData data in listData)
		{
			GameObject row = (GameObject)Instantiate(recordRow);
			row.transform.parent = recordRow.transform.parent;
			row.SetActive(true);
			row.GetComponentInChildren<UILabel>(true).text = data is GuildCategoryData ? ((GuildCategoryData)data).name : ((GuildPolicyData)data).name;
			rows.Add(row);
		}
		if (groupTitleCategory != null)
		{
			groupTitleCategory.SetActive(dispType == DispType.SelectCategory);
		}
		if (groupTitlePolicy != null)
		{
			groupTitlePolicy.SetActive(dispType == DispType.SelectPolicy);
		}
	}

	/// <summary>行を選んで閉じる</summary>
	internal void Select(int index)
	{
		if (index < 0 || index >= listData.Count)
		{
			return;
		}
		SelectData = listData[index];
		GetResult = Result.Decide;
		ReqDispOut();
	}

	/// <summary>行のボタン</summary>
	internal void OnClickRecord(GameObject row)
	{
		Select(rows.IndexOf(row));
	}

	internal IEnumerator OnClickButtonClose()
	{
		SelectData = null;
		GetResult = Result.Cancel;
		ReqDispOut();
		yield break;
	}

	public void ReqDispIn() { ReqDisp(true); }
	public void ReqDispIn(float addDelay) { ReqDisp(true, addDelay); }
	public void ReqDispOut() { ReqDisp(false); }
	public void ReqDispOut(float addDelay) { ReqDisp(false, addDelay); }
	public void ReqDisp(bool blIn) { ReqDisp(blIn, 0.0f); }
	public void ReqDisp(bool blIn, float addDelay) { tween.ReqDisp(blIn, addDelay); }
	public bool IsDispInEnd() { return tween.IsDispInEnd(); }
	public bool IsDispOutEnd() { return tween.IsDispOutEnd(); }
}
