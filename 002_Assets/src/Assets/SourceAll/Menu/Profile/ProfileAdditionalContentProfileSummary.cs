/*
 * Builds the profile summary panel: name, class icon, level, student id, job line and the editable
 * introduction comment, plus a striped list of account figures. Setup fills the fixed widgets and
 * chooses the self or other styling. RunInit picks one of three preset ParamDataInfo arrays by
 * user status, fills each entry from the inherited paramData and clones a row for it. The Comment
 * property keeps the raw text and shows a wrapped copy. OnClickButtonCommentEdit opens the shared
 * edit window and waits until it ends.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
internal sealed class ProfileAdditionalContentProfileSummary : ProfileAdditionalContentProfileBase
{
	/// <summary>
	/// One summary row; the instances live in the preset arrays below and are refilled each time
	/// Init is called.
	/// </summary>
	private class ParamDataInfo
	{
		internal ProfileAdditionalContentProfileSummary.ParamType paramType = ProfileAdditionalContentProfileSummary.ParamType.Max;
		internal string strCategory = string.Empty;
		internal string strParam = string.Empty;

		public ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType paramType)
		{
			this.paramType = paramType;
		}

		/// <summary>
		/// Fills the label and value for paramType from the profile data. Several cases show "--"
		/// when no value can be computed.
		/// </summary>
		internal void Init(ProfileAdditionalContent.ProfileParamData paramData)
		{
			switch (this.paramType)
			{
			case ProfileAdditionalContentProfileSummary.ParamType.NextLevel:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_NEXT_LEVEL");
				// Experience still needed to reach the next level, e.g. a threshold of 1500 with
				// levelExp 1200 gives "300"; zero or negative gives "--".
				long nextExp = PcLevelExpDatabase.GetNextExp(paramData.level);
				nextExp -= paramData.levelExp;
				if (nextExp > 0L)
				{
					this.strParam = string.Empty + (int)nextExp;
				}
				else
				{
					this.strParam = "--";
				}
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.TotalLevel:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_TOTAL_LEVEL");
				// The TotalLevel row shows the exp field.
				this.strParam = string.Empty + paramData.exp;
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.CumulativeExp:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_CUMULATIVE_LEVEL");
				this.strParam = string.Empty + paramData.cumulativeExp;
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.NextJobLevel:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_NEXT_JOB_LEVEL");
				// Both nullable job fields must have values, or the row shows "--".
				if (paramData.jobId != null && paramData.jobLevel != null)
				{
					long num = 0L;
					int value = paramData.jobLevel.Value;
					// A job level above the database maximum shows "--" instead of a remainder.
					if (value <= JobLevelDatabase.GetMaxLevel(paramData.jobId.Value))
					{
						// Sums the class points for levels 1 through the current job level, e.g.
						// level 2 with 100 and 200 gives 300.
						for (int i = 1; i <= value; i++)
						{
							num += JobLevelDatabase.GetNextClassPoint(paramData.jobId.Value, i);
						}
						// The remainder is shown only while positive, e.g. 300 minus a
						// classPointPhase of 250 gives "50".
						if (num > paramData.classPointPhase)
						{
							this.strParam = string.Empty + (num - paramData.classPointPhase);
						}
						else
						{
							this.strParam = "--";
						}
					}
					else
					{
						this.strParam = "--";
					}
				}
				else
				{
					this.strParam = "--";
				}
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.TotalClassPoint:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_TOTAL_CLASS_POINT");
				this.strParam = string.Empty + paramData.classPoint;
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.CumulativeClassPoint:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_CUMULATIVE_CLASS_POINT");
				this.strParam = string.Empty + paramData.cumulativeClassPoint;
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.ClassPointRanking:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_CLASS_RANKING");
				// The rank is inserted into a localised format text, not shown bare.
				this.strParam = string.Empty + MenuUtility.GetText("C_MENU_PROFILE_PARAM_RANK", new object[]
				{
					paramData.classPointRank
				});
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.FriendNum:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_FRIEND_NUM");
				this.strParam = string.Empty + MenuUtility.GetText("C_MENU_PROFILE_PARAM_FRIEND_NUM", new object[]
				{
					paramData.friendNum
				});
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.Gill:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_GILL");
				// Group separators from the format, e.g. 1234567 gives "1,234,567" under a culture
				// that uses commas.
				this.strParam = paramData.gill.ToString("#,0");
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.Crystal:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_CRYSTAL");
				this.strParam = paramData.crystal.ToString("#,0");
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.FriendPoint:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_FRIEND_POINT");
				this.strParam = string.Empty + paramData.friendPoint;
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.LastLoginTime:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_LAST_LOGIN_TIME");
				// Shows the login time as relative text produced by MenuUtility.
				this.strParam = MenuUtility.GetBeforeTimeString(paramData.loggedInAt);
				break;
			case ProfileAdditionalContentProfileSummary.ParamType.Bond:
				this.strCategory = MenuUtility.GetText("C_MENU_PROFILE_PARAM_CATEGORY_BOND");
				this.strParam = string.Empty + paramData.bond;
				break;
			}
		}
	}

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UISprite spriteClass;

	[SerializeField]
	private MenuNumberSprite numberLevel;

	[SerializeField]
	private UILabel labelStudentId;

	[SerializeField]
	private UILabel labelJob;

	[SerializeField]
	private UILabel labelComment;

	[SerializeField]
	private GameObject groupComment;

	[SerializeField]
	private UISprite spriteComment;

	[SerializeField]
	private GameObject objCommentEditButton;

	[SerializeField]
	private ProfileAdditionalContentParamCategory categoryParamCloneSource;

	[SerializeField]
	private GameObject paramListParent;

	/// <summary>
	/// Unwrapped comment text; only the label holds the wrapped version.
	/// </summary>
	private string strComment = string.Empty;

	/// <summary>
	/// Tint for the comment sprite on the user's own profile; the next colour is used for anyone
	/// else.
	/// </summary>
	private readonly Color SpriteCommentColorSelf = new Color(0.5411765f, 1f, 1f, 1f);

	private readonly Color SpriteCommentColorOther = new Color(1f, 0.5411765f, 0.5411765f, 1f);

	/// <summary>
	/// Width passed to WrapText for the comment label.
	/// </summary>
	private readonly int CommentWrapWidth = 385;

	/// <summary>
	/// Rows for the user's own profile, in display order: 11 entries covering level, class point,
	/// friend and currency figures.
	/// </summary>
	private ProfileAdditionalContentProfileSummary.ParamDataInfo[] paramDataMy = new ProfileAdditionalContentProfileSummary.ParamDataInfo[]
	{
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.NextLevel),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.TotalLevel),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.CumulativeExp),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.NextJobLevel),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.TotalClassPoint),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.CumulativeClassPoint),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.ClassPointRanking),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.FriendNum),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.Gill),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.Crystal),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.FriendPoint)
	};

	/// <summary>
	/// Rows for a friend's profile. The guest array below lists the same four types in the same
	/// order.
	/// </summary>
	private ProfileAdditionalContentProfileSummary.ParamDataInfo[] paramDataFriend = new ProfileAdditionalContentProfileSummary.ParamDataInfo[]
	{
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.ClassPointRanking),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.FriendNum),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.LastLoginTime),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.Bond)
	};

	private ProfileAdditionalContentProfileSummary.ParamDataInfo[] paramDataGuest = new ProfileAdditionalContentProfileSummary.ParamDataInfo[]
	{
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.ClassPointRanking),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.FriendNum),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.LastLoginTime),
		new ProfileAdditionalContentProfileSummary.ParamDataInfo(ProfileAdditionalContentProfileSummary.ParamType.Bond)
	};

	public ProfileAdditionalContentProfileSummary()
	{
	}

	/// <summary>
	/// Reading returns the raw text. Setting it also rewraps the label, so labelComment must be
	/// assigned before the setter runs.
	/// </summary>
	internal string Comment
	{
		get
		{
			return this.strComment;
		}
		set
		{
			this.strComment = value;
			this.labelComment.text = MenuUtility.WrapText(this.strComment, this.labelComment, this.CommentWrapWidth);
		}
	}

	/// <summary>
	/// Coroutine that builds the summary rows. It reads the inherited paramData, so that must hold
	/// the profile before this runs.
	/// </summary>
	internal override IEnumerator RunInit()
	{
		yield return base.StartCoroutine(base.RunInit());

		// Clip and scroll bar rectangles for this panel, shorter than the status list's.
		Rect rectClip = new Rect(0f, 0f, 550f, 300f);
		Rect rectScrollBar = new Rect(75f, -10f, 11f, 270f);

		yield return base.StartCoroutine(base.RunRecordListInit(this.paramListParent, 30f, rectClip, rectScrollBar, 1));

		// Any status other than Self or Friend falls through to the guest array.
		bool isSelf = this.paramData.userStatus == UserStatus.Self;
		bool isFriend = this.paramData.userStatus == UserStatus.Friend;
		ProfileAdditionalContentProfileSummary.ParamDataInfo[] paramDataInfo;

		if (isSelf)
		{
			paramDataInfo = this.paramDataMy;
		}
		else
		{
			if (isFriend)
			{
				paramDataInfo = this.paramDataFriend;
			}
			else
			{
				paramDataInfo = this.paramDataGuest;
			}
		}

		// Starting at 0 makes the first row get true for the stripe flag, the opposite of the
		// status panel.
		int cnt = 0;
		foreach (ProfileAdditionalContentProfileSummary.ParamDataInfo data in paramDataInfo)
		{
			data.Init(this.paramData);
			// Clones under the template's own parent, not under paramListParent.
			ProfileAdditionalContentParamCategory param = MenuUtility.Clone<ProfileAdditionalContentParamCategory>(this.categoryParamCloneSource.transform.parent.gameObject, this.categoryParamCloneSource.gameObject);
			param.Setup(cnt % 2 == 0, data.strCategory, data.strParam);
			this.recordList.AddRecord(param);
			cnt++;
		}

		yield return 0;
	}

	/// <summary>
	/// Fills the fixed header widgets from paramData after the base Setup, and switches the comment
	/// layout and the edit button by whether the profile is the user's own.
	/// </summary>
	internal override void Setup(ProfileAdditionalContent.ProfileParamData paramData)
	{
		base.Setup(paramData);
		bool isUserStatusSelf = paramData.userStatus == UserStatus.Self;
		this.labelName.text = paramData.name;
		// The sprite name is built from the class id, e.g. classId 3 gives "Class3".
		MenuUtility.ChangeSpriteTexture(this.spriteClass, string.Format("Class{0}", (int)paramData.classId));
		this.numberLevel.Value = paramData.level;
		this.labelStudentId.text = paramData.studentId;

		// "--" stands in for a missing job or job level in the job label.
		string strJob = "--";
		if (paramData.jobId != null)
		{
			strJob = paramData.jobId.Value.GetNameText();
		}

		string strLevel = "--";
		if (paramData.jobLevel != null)
		{
			strLevel = string.Empty + paramData.jobLevel.Value;
		}
		this.labelJob.text = MenuUtility.GetText("C_MENU_PROFILE_STATUS_JOB", new object[]
		{
			strJob,
			strLevel
		});
		// The label first gets the raw text; the Comment setter on the next line replaces it with
		// the wrapped text.
		this.labelComment.text = paramData.introductionText;
		this.Comment = paramData.introductionText;
		// Own profiles put the comment group at x -70 and others at 25.
		float x = -70f;
		if (!isUserStatusSelf)
		{
			x = 25f;
		}
		MenuUtility.SetLocalPositionX(this.groupComment, x);
		this.spriteComment.color = this.SpriteCommentColorSelf;
		if (!isUserStatusSelf)
		{
			this.spriteComment.color = this.SpriteCommentColorOther;
		}
		// Only the owner sees the comment edit button.
		this.objCommentEditButton.SetActive(isUserStatusSelf);
	}

	/// <summary>
	/// Opens the edit window with the current introduction text and yields once per frame until
	/// IsEnd reports true. It does not update Comment itself.
	/// </summary>
	internal IEnumerator OnClickButtonCommentEdit()
	{
		this.content.commentEditWindow.Setup(ProfileAdditionalContentInputWindow.Type.IntroductionText, paramData.introductionText);
		this.content.commentEditWindow.ReqDispIn();
		while (!this.content.commentEditWindow.IsEnd())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Row kinds for the summary list; the order here does not set the display order, the preset
	/// arrays do.
	/// </summary>
	private enum ParamType
	{
		NextLevel,
		TotalLevel,
		CumulativeExp,
		NextJobLevel,
		TotalClassPoint,
		CumulativeClassPoint,
		ClassPointRanking,
		FriendNum,
		Gill,
		Crystal,
		FriendPoint,
		LastLoginTime,
		Bond,
		Max
	}
}
