/*
 * Shared base for the menu screens: it keeps a stack of touch-control states, a cached copy of the
 * player's friend lists, the right-hand menu, the title/amount bar, the backgrounds and up to two
 * avatar models. It also runs nested profile and deck-make additional contents, and the like and
 * friend server messages with their dialogs. Its coroutines are chained through StartCoroutine and
 * pair each SetControl(false) with a RetControl so input is locked only while they run. Many steps
 * check the concrete subclass with `as` casts and add or skip work for particular screens.
 * RunChangeContentDispOut saves the title and right-menu state before hiding, and
 * RunChangeContentDispIn reads that saved state back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using RAIN.Core;
using UnityEngine;
/// <summary>
/// Derived screen classes inherit this behaviour, and several methods here branch on which of those
/// classes the instance actually is.
/// </summary>
internal class MenuContentBase : StandardContentAdapterForNGUI
{
	/// <summary>
	/// Inspector-assigned references; they are not created in code.
	/// </summary>
	[SerializeField]
	internal UIAtlas atlas;
	[SerializeField]
	internal UIPanel panelRoot;
	/// <summary>
	/// Parent object for avatar1; when it is null, RunRenewAvatar with index 0 returns at once and
	/// no avatar is built.
	/// </summary>
	[SerializeField]
	internal MenuTween menuTweenAvatar;
	/// <summary>
	/// Parent object for avatar2, used by RunRenewAvatar for any index other than 0.
	/// </summary>
	[SerializeField]
	internal MenuTween menuTweenAvatar2;
	/// <summary>
	/// Content id taken from ContentManager.PrevContentId on initialize, or "HomeContent" when
	/// there was no previous content.
	/// </summary>
	internal string backContentId;
	internal MenuBg menuBg;
	internal MenuBgSynthDemo menuBgSynthDemo;
	/// <summary>
	/// Built lazily by TitleAmountCreate. Most helpers null-check it, but RunChangeContentDispOut
	/// and RunChangeContentDispIn use it and rightMenu directly, so both must exist before those
	/// transitions run.
	/// </summary>
	internal MenuTitleAmount titleAmount;
	internal RightMenu rightMenu;
	/// <summary>
	/// Two MenuMailDialog instances, one for reading and one for writing, created together by
	/// MailDialogCreate and reused after that.
	/// </summary>
	internal MenuMailDialog mailDetailDialog;
	internal MenuMailDialog mailCreateDialog;
	/// <summary>
	/// Nested additional contents; each is non-null only while its Run coroutine is in progress,
	/// and its Destroy method clears it again.
	/// </summary>
	private ProfileAdditionalContent profileContent;
	private DeckMakeAdditionalContent deckMakeContent;
	internal AvatarController avatar1;
	internal AvatarController avatar2;
	private UILabel labelDebug;
	private string strDebug;
	internal UIRootEx uiRootEx;
	/// <summary>
	/// Four user-id lists rebuilt from friendData by RunFriendDataRenew, so the CheckFriendData
	/// methods can answer by id alone.
	/// </summary>
	internal List<int> listFriendUserId = new List<int>();
	internal List<int> listInvitingUserId = new List<int>();
	internal List<int> listInvitedUserId = new List<int>();
	internal List<int> listBanUserId = new List<int>();
	internal MessageFriendGetFriendships.MessageRecieveData friendData;
	/// <summary>
	/// Stack of earlier LocalControl values: SetControl pushes the current value and RetControl
	/// pops it back, so nested locks unwind in reverse order.
	/// </summary>
	private List<bool> listControl = new List<bool>();
	/// <summary>
	/// Filled by RunMessageFriend after a successful like and read by RunLike to build the result
	/// dialog; RunLike sets both to null before sending.
	/// </summary>
	private FriendLikePointDetailData likePointDetailMy;
	private FriendLikePointDetailData likePointDetailYou;
	/// <summary>
	/// Vertical spacing written to the TBMinProHeavy font on initialize and resume;
	/// verticalSpacingBak is written back on finalize and destroy.
	/// </summary>
	internal static int VerticalSpacing = -9;
	private int verticalSpacingBak;
	/// <summary>
	/// Saved by RunChangeContentDispOut and restored by RunChangeContentDispIn, so a screen comes
	/// back with the same title type and right-menu buttons.
	/// </summary>
	private MenuTitleAmount.Type titleTypeBak;
	private bool rightMenuDispGoBaseBack;
	private bool rightMenuDispGoButtonBack;
	/// <summary>
	/// Set by DeckMakeSetChangeContentItemSynthContent. When true, leaving deck make pushes
	/// ItemSynthContent for reinforceAbilityOwnedItemId instead of redisplaying this screen.
	/// </summary>
	private bool isChangeItemSynth;
	private int reinforceAbilityOwnedItemId = GlobalDefinition.NOT_AVAILABLE_INT;
	/// <summary>
	/// Highest rarity category that any owned reinforcement catalyst can cover. It is Common when
	/// the player owns none, and RenewReinforceList recomputes it.
	/// </summary>
	private RarityCategory reinforceCatalystRarityCategoryMax = RarityCategory.Common;
	/// <summary>
	/// Owned equipment and abilities that can currently be reinforced, built by RenewReinforceList
	/// and queried by IsReinforce.
	/// </summary>
	private List<OwnedItemData> listReinforceItemData = new List<OwnedItemData>();
	/// <summary>
	/// When true, leaving the profile pushes the character-make screen instead of returning to this
	/// one.
	/// </summary>
	private bool isChangeLooksChange;
	/// <summary>
	/// Write-only. The text is appended to the debug label on every Update.
	/// </summary>
	internal string DebugText
	{
		set
		{
			this.strDebug = value;
		}
	}
	/// <summary>
	/// Sets this content as the current menu content, starts with input enabled and an empty
	/// control stack, and builds a debug overlay next to panelRoot.
	/// </summary>
	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
		this.backContentId = ContentManager.PrevContentId;
		if (this.backContentId == null)
		{
			// Fallback so a back action always has a target when this content was opened first.
			this.backContentId = "HomeContent";
		}
		MenuUtility.SetNowMenuContent(this);
		this.ResetControl();
		// The true argument includes inactive children; the code expects at least one UIRootEx
		// under this object, and index 0 throws if there is none.
		this.uiRootEx = base.gameObject.GetComponentsInChildren<UIRootEx>(true)[0];
		base.gameObject.SetActive(true);
		this.strDebug = string.Empty;
		// The debug panel is a sibling of panelRoot, and its depth of 255 puts the label above the
		// menu panels.
		GameObject debugObject = Utility.NewGameObject(this.panelRoot.transform.parent.gameObject);
		UIPanel debugPanel = debugObject.AddComponent<UIPanel>();
		debugPanel.name = "Panel (Debug)";
		debugPanel.depth = 255;
		this.labelDebug = MenuUtility.LabelCreate(debugObject, string.Empty, 30, UIWidget.Pivot.TopLeft);
		this.labelDebug.name = "Label (Debug)";
		UIFont font = FontManager.Load(FontId.TBMinProHeavy);
		// The font is shared through FontManager, so this spacing affects every label using
		// TBMinProHeavy until it is reset on finalize or destroy.
		font.verticalSpacing = MenuContentBase.VerticalSpacing;
	}
	/// <summary>
	/// Restores the font spacing and tears down any nested profile or deck-make content before the
	/// base finalize runs.
	/// </summary>
	public override void OnFinalize()
	{
		_Log.W("MenuContentBase.OnFinalize() S");
		UIFont font = FontManager.Load(FontId.TBMinProHeavy);
		font.verticalSpacing = this.verticalSpacingBak;
		// Destroying these first removes them from ContentManager while this content is still
		// registered as the current menu.
		this.ProfileContentDestroy();
		this.DeckMakeContentDestroy();
		MenuUtility.SetNowMenuContent(null);
		base.OnFinalize();
		_Log.W("MenuContentBase.OnFinalize() E");
	}
	/// <summary>
	/// Restores the shared font spacing again for the case where the object is destroyed without
	/// going through OnFinalize.
	/// </summary>
	public virtual void OnDestroy()
	{
		_Log.W("MenuContentBase.OnDestroy() S");
		UIFont font = FontManager.Load(FontId.TBMinProHeavy);
		font.verticalSpacing = this.verticalSpacingBak;
		_Log.W("MenuContentBase.OnDestroy() E");
	}
	/// <summary>
	/// Re-registers this content and resets the control stack, so any SetControl pushes left from
	/// before the pause are discarded and input is enabled.
	/// </summary>
	public override void OnResume(object delivery)
	{
		_Log.W("MenuContentMemberSelectBase.OnResume() S");
		base.OnResume(delivery);
		MenuUtility.SetNowMenuContent(this);
		this.ResetControl();
		this.uiRootEx = base.gameObject.GetComponentsInChildren<UIRootEx>(true)[0];
		UIFont font = FontManager.Load(FontId.TBMinProHeavy);
		font.verticalSpacing = MenuContentBase.VerticalSpacing;
		_Log.W("MenuContentMemberSelectBase.OnResume() E");
	}
	/// <summary>
	/// Rebuilds the debug text each frame from the MenuRecordItem cache counts, a marker when input
	/// is locked, and DebugText. It changes the label only when the text differs.
	/// </summary>
	private void Update()
	{
		if (this.labelDebug != null)
		{
			string text = string.Empty;
			int countUsed = MenuRecordItem.ListCacheUsed.Count;
			int countUnused = MenuRecordItem.ListCacheUnused.Count;
			string str = text;
			// Example: 12 used and 3 unused records give "ItemRecord Cache
			// Total:15(Used:12,Unused:3)".
			text = str + "ItemRecord Cache Total:" + (countUsed + countUnused) + "(Used:" + countUsed + ",Unused:" + countUnused + ")\n";
			if (!this.IsControl())
			{
				text += "Touch:[FF0000]X[FFFFFF]\n";
			}
			if (this.strDebug != null)
			{
				text += this.strDebug;
			}
			if (text != this.labelDebug.text)
			{
				this.labelDebug.text = text;
				// With a TopLeft pivot, placing the label at (-width/2, height/2) pins it to the
				// screen's top-left corner; a 1280x720 screen gives (-640, 360).
				MenuUtility.SetLocalPositionXY(this.labelDebug.gameObject, -(MenuUtility.GetScreenWidth() / 2f), MenuUtility.GetScreenHeight() / 2f);
			}
			// The overlay is shown only when GlobalDefinition.DISPLAY_TOUCH_RESTRICTION is set,
			// but the text is still kept up to date.
			this.labelDebug.gameObject.SetActive(GlobalDefinition.DISPLAY_TOUCH_RESTRICTION);
		}
	}
	internal bool IsControl()
	{
		return base.LocalControl;
	}
	/// <summary>
	/// Saves the current LocalControl on the stack before overwriting it, so each call must be
	/// matched by one RetControl.
	/// </summary>
	internal void SetControl(bool sw)
	{
		this.listControl.Add(base.LocalControl);
		base.LocalControl = sw;
	}
	internal void SetControl(bool value, byte unused = 0) { this.SetControl(value); }
	internal void SetControl(bool flag, sbyte unused = 0) { this.SetControl(flag); }
	internal void SetControl(bool f, short unused = 0) { this.SetControl(f); }
	/// <summary>
	/// Pops the last saved state and applies it; an empty stack yields true. Example: starting
	/// enabled, SetControl(false) twice stores [true,false]; the first RetControl gives false and
	/// the second gives true.
	/// </summary>
	internal bool RetControl()
	{
		bool result = true;
		int count = this.listControl.Count;
		if (count > 0)
		{
			result = this.listControl[count - 1];
			this.listControl.RemoveAt(count - 1);
		}
		base.LocalControl = result;
		return result;
	}
	/// <summary>
	/// Drops all saved states and enables input, whatever pushes are still outstanding.
	/// </summary>
	internal void ResetControl()
	{
		this.listControl = new List<bool>();
		base.LocalControl = true;
	}
	/// <summary>
	/// Asks the server for the friendship lists and rebuilds the id lists and the friend count in
	/// the title bar. On failure, or when NetworkDefinition.ForceError is set, it uses four empty
	/// lists so later reads never find null.
	/// </summary>
	internal IEnumerator RunFriendDataRenew()
	{
		MenuMessageBase msg = new MessageFriendGetFriendships(null);
		msg.isNextReady = true;
		// ErrorAction.Cont shows the error text and lets the coroutine go on, so the failure
		// branch below is reached.
		yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, (string)null, (string)null, MenuUtility.GetText("C_MENU_FRIENDLIST_GET_ERROR")));
		if (!msg.isSuccess || NetworkDefinition.ForceError)
		{
			this.friendData = new MessageFriendGetFriendships.MessageRecieveData();
			this.friendData.friends = new List<FriendStatusData>();
			this.friendData.inviting = new List<FriendStatusData>();
			this.friendData.invited = new List<FriendStatusData>();
			this.friendData.ban = new List<FriendStatusData>();
		}
		else
		{
			this.friendData = (msg.recievedData.Clone() as MessageFriendGetFriendships.MessageRecieveData);
		}
		// Each list is cleared and refilled in the server's order; duplicate ids in the response
		// would be kept as they are.
		this.listFriendUserId.Clear();
		foreach (FriendStatusData data in this.friendData.friends)
		{
			this.listFriendUserId.Add(data.user.id);
		}
		this.listInvitingUserId.Clear();
		foreach (FriendStatusData data in this.friendData.inviting)
		{
			this.listInvitingUserId.Add(data.user.id);
		}
		this.listInvitedUserId.Clear();
		foreach (FriendStatusData data in this.friendData.invited)
		{
			this.listInvitedUserId.Add(data.user.id);
		}
		this.listBanUserId.Clear();
		foreach (FriendStatusData data in this.friendData.ban)
		{
			this.listBanUserId.Add(data.user.id);
		}
		// The title bar only exists on screens that called TitleAmountCreate, so the friend count
		// is skipped elsewhere.
		if (this.titleAmount != null)
		{
			this.titleAmount.SetFriendNum(this.friendData.friends.Count);
			this.TitleAmountRenew();
		}
	}
	/// <summary>
	/// Linear search of the list from the last RunFriendDataRenew; it returns false before the
	/// first renew.
	/// </summary>
	internal bool CheckFriendDataFriend(int userId)
	{
		return this.listFriendUserId.Exists((int value) => value == userId);
	}
	internal bool CheckFriendDataInviting(int userId)
	{
		return this.listInvitingUserId.Exists((int value) => value == userId);
	}
	internal bool CheckFriendDataInvited(int userId)
	{
		return this.listInvitedUserId.Exists((int value) => value == userId);
	}
	internal bool CheckFriendDataBan(int userId)
	{
		return this.listBanUserId.Exists((int value) => value == userId);
	}
	/// <summary>
	/// Uses the parent of panelRoot as the root, the same place the title bar and mail dialogs are
	/// attached.
	/// </summary>
	internal void RightMenuCreate(RightMenu.ButtonData[] rightMenuData)
	{
		this.RightMenuCreate(rightMenuData, this.panelRoot.transform.parent.gameObject);
	}
	/// <summary>
	/// A null data array does nothing. Otherwise an existing menu is reused and re-initialised with
	/// the new buttons, so calling this again does not make a second menu.
	/// </summary>
	internal void RightMenuCreate(RightMenu.ButtonData[] rightMenuData, GameObject rootGameObject)
	{
		if (rightMenuData != null)
		{
			if (this.rightMenu == null)
			{
				this.rightMenu = RightMenu.Create(rootGameObject);
			}
			this.rightMenu.Init(base.gameObject, rightMenuData);
		}
	}
	/// <summary>
	/// The RightMenu wrappers below do nothing when no menu was created, so screens without one can
	/// call them freely.
	/// </summary>
	internal void RightMenuChange(int groupId)
	{
		if (this.rightMenu != null)
		{
			this.rightMenu.Change(groupId);
		}
	}
	internal void RightMenuSetSelectEffect(string name, int groupId = 0, bool sw = true)
	{
		if (this.rightMenu != null)
		{
			this.rightMenu.SetSelectEffect(name, groupId, sw);
		}
	}
	internal void RightMenuClearSelectEffect()
	{
		if (this.rightMenu != null)
		{
			this.rightMenu.ClearSelectEffect();
		}
	}
	internal void RightMenuButtonDisable(string name, int groupId)
	{
		if (this.rightMenu != null)
		{
			this.rightMenu.ButtonDisable(name, groupId);
		}
	}
	internal void RightMenuButtonEnable(string name, int groupId)
	{
		if (this.rightMenu != null)
		{
			this.rightMenu.ButtonEnable(name, groupId);
		}
	}
	internal bool RightMenuIsDisp()
	{
		return this.rightMenu != null && this.rightMenu.IsDisp();
	}
	internal void RightMenuReqDispIn()
	{
		this.RightMenuReqDisp(true);
	}
	internal void RightMenuReqDispOut()
	{
		this.RightMenuReqDisp(false);
	}
	internal void RightMenuReqDisp(bool blIn)
	{
		if (this.rightMenu != null)
		{
			this.rightMenu.ReqDisp(blIn);
		}
	}
	internal void RightMenuReqDispSubMenuIn(int groupId)
	{
		if (this.rightMenu != null)
		{
			this.rightMenu.ReqDispSubMenuIn(groupId);
		}
	}
	internal void RightMenuReqDispSubMenuOut()
	{
		if (this.rightMenu != null)
		{
			this.rightMenu.ReqDispSubMenuOut();
		}
	}
	/// <summary>
	/// Returns true when there is no menu, so wait loops on it end at once.
	/// </summary>
	internal bool RightMenuIsDispInEndAll()
	{
		bool result = true;
		if (this.rightMenu != null)
		{
			result = this.rightMenu.IsDispInEndAll();
		}
		return result;
	}
	internal bool RightMenuIsDispOutEndAll()
	{
		bool result = true;
		if (this.rightMenu != null)
		{
			result = this.rightMenu.IsDispOutEndAll();
		}
		return result;
	}
	/// <summary>
	/// Any previous background is destroyed first, so at most one MenuBg exists per content.
	/// </summary>
	internal void MenuBgCreate()
	{
		if (this.menuBg != null)
		{
			MenuUtility.Destroy(this.menuBg.gameObject);
		}
		this.menuBg = MenuBg.Create(base.gameObject);
	}
	internal void MenuBgSetActive(bool active)
	{
		if (this.menuBg != null)
		{
			this.menuBg.gameObject.SetActive(active);
		}
	}
	internal void MenuBgDisplayOffEffect()
	{
		if (this.menuBg != null)
		{
			this.menuBg.DisplayOffEffect();
		}
	}
	/// <summary>
	/// Same replace-on-create rule as MenuBgCreate, for the synth demo background.
	/// </summary>
	internal void MenuBgSynthDemoCreate()
	{
		if (this.menuBgSynthDemo != null)
		{
			MenuUtility.Destroy(this.menuBgSynthDemo.gameObject);
		}
		this.menuBgSynthDemo = MenuBgSynthDemo.Create(base.gameObject);
	}
	internal void MenuBgSynthDemoSetActive(bool active)
	{
		if (this.menuBgSynthDemo != null)
		{
			this.menuBgSynthDemo.gameObject.SetActive(active);
		}
	}
	internal void TitleAmountCreate()
	{
		this.TitleAmountCreate(null);
	}
	internal void TitleAmountCreate(UIAtlas titleExAtlas)
	{
		this.TitleAmountCreate(titleExAtlas, this.panelRoot.transform.parent.gameObject);
	}
	/// <summary>
	/// Creates the bar only once, re-initialises it with the optional extra atlas, and renews its
	/// values at once.
	/// </summary>
	internal void TitleAmountCreate(UIAtlas titleExAtlas, GameObject rootGameObject)
	{
		if (this.titleAmount == null)
		{
			this.titleAmount = MenuTitleAmount.Create(rootGameObject);
		}
		this.titleAmount.Init(base.gameObject, titleExAtlas);
		this.TitleAmountRenew();
	}
	internal void TitleAmountChange(MenuTitleAmount.Type type)
	{
		if (this.titleAmount != null)
		{
			this.titleAmount.Change(type);
		}
	}
	internal void TitleAmountRenew()
	{
		if (this.titleAmount != null)
		{
			this.titleAmount.Renew();
		}
	}
	internal void TitleAmountReqDispIn()
	{
		this.TitleAmountReqDisp(true);
	}
	internal void TitleAmountReqDispOut()
	{
		this.TitleAmountReqDisp(false);
	}
	internal void TitleAmountReqDisp(bool blIn)
	{
		if (this.titleAmount != null)
		{
			this.titleAmount.ReqDisp(blIn);
		}
	}
	/// <summary>
	/// Both end checks return true when there is no title bar, so callers waiting on them never
	/// hang.
	/// </summary>
	internal bool TitleAmountIsDispInEnd()
	{
		bool result = true;
		if (this.titleAmount != null)
		{
			result = this.titleAmount.IsDispInEnd();
		}
		return result;
	}
	internal bool TitleAmountIsDispOutEnd()
	{
		bool result = true;
		if (this.titleAmount != null)
		{
			result = this.titleAmount.IsDispOutEnd();
		}
		return result;
	}
	/// <summary>
	/// Returns null when no title bar exists, so callers must check the result.
	/// </summary>
	internal MenuTween TitleAmountGetTween()
	{
		MenuTween result = null;
		if (this.titleAmount != null)
		{
			result = this.titleAmount.Tween;
		}
		return result;
	}
	internal void TitleAmountSetDeckCost(int costNow, int costMax)
	{
		if (this.titleAmount != null)
		{
			this.titleAmount.SetDeckCost(costNow, costMax);
		}
	}
	internal void TitleAmountSetPageNum(int currentPageNum, int maxPageNum)
	{
		if (this.titleAmount != null)
		{
			this.titleAmount.SetPageNum(currentPageNum, maxPageNum);
		}
	}
	/// <summary>
	/// Creates each missing dialog under panelRoot's parent and names it; calling it again keeps
	/// the existing dialogs.
	/// </summary>
	internal void MailDialogCreate()
	{
		if (this.mailDetailDialog == null)
		{
			this.mailDetailDialog = MenuMailDialog.Create(this.panelRoot.transform.parent.gameObject);
			this.mailDetailDialog.name = "MailDialog (Detail)";
		}
		if (this.mailCreateDialog == null)
		{
			this.mailCreateDialog = MenuMailDialog.Create(this.panelRoot.transform.parent.gameObject);
			this.mailCreateDialog.name = "MailDialog (Create)";
		}
	}
	/// <summary>
	/// The public overloads route into one private coroutine; a record overload passes -1 as the
	/// user id, and the int overload passes no record.
	/// </summary>
	internal IEnumerator RunProfileContent(int userId)
	{
		yield return base.StartCoroutine(this.RunProfileContent(userId, null, null, null, null));
		yield break;
	}
	internal IEnumerator RunProfileContent(MenuRecordFriend record)
	{
		yield return base.StartCoroutine(this.RunProfileContent(-1, record, null, null, null));
		yield break;
	}
	internal IEnumerator RunProfileContent(MenuRecordPlatoonMember record)
	{
		yield return base.StartCoroutine(this.RunProfileContent(-1, null, record, null, null));
		yield break;
	}
	internal IEnumerator RunProfileContent(MenuRecordGuildMember record)
	{
		yield return base.StartCoroutine(this.RunProfileContent(-1, null, null, record, null));
		yield break;
	}
	internal IEnumerator RunProfileContent(MenuRecordRaidPlatoonMember record)
	{
		yield return base.StartCoroutine(this.RunProfileContent(-1, null, null, null, record));
		yield break;
	}
	/// <summary>
	/// Locks input, creates the profile content the first time through its callback, registers it
	/// with ContentManager, and runs it. It then destroys it and runs the after-process before
	/// popping the control state.
	/// </summary>
	private IEnumerator RunProfileContent(int userId, MenuRecordFriend recordFriend, MenuRecordPlatoonMember recordPlatoonMember, MenuRecordGuildMember recordGuildMember, MenuRecordRaidPlatoonMember recordRaidPlatoonMember)
	{
		_Log.W("MenuContentBase.RunProfileContent() S");
		this.SetControl(false);
		if (this.profileContent == null)
		{
			// Create reports the new content only through the callback, which must have run by the
			// time this yield ends, because the next line uses the field.
			yield return base.StartCoroutine(ProfileAdditionalContent.Create(delegate(ProfileAdditionalContent _profileContent)
			{
				this.profileContent = _profileContent;
			}));
			ContentManager.AddContent(this.profileContent.gameObject);
			if (recordGuildMember != null)
			{
				// Guild member profiles are shifted down by 15 units.
				MenuUtility.SetLocalPositionY(this.profileContent.gameObject, -15f);
			}
			// One frame lets the newly added content initialise before Run is started.
			yield return 0;
		}
		yield return base.StartCoroutine(this.profileContent.Run(userId, recordFriend, recordPlatoonMember, recordGuildMember, recordRaidPlatoonMember));
		// Destroyed before the after-process, so a screen change started there does not find a
		// live profile content.
		this.ProfileContentDestroy();
		yield return base.StartCoroutine(this.RunProfileContentAfterProcess());
		this.RetControl();
		_Log.W("MenuContentBase.RunProfileContent() E");
		yield break;
	}
	/// <summary>
	/// Chooses where to go after the profile closes. A pending looks change pushes the
	/// character-make screen, and my-profile goes home. Raid runs its end callback before
	/// redisplaying, and every other screen redisplays.
	/// </summary>
	private IEnumerator RunProfileContentAfterProcess()
	{
		_Log.W("MenuContentBase.RunProfileContentAfterProcess() S");
		if (this.isChangeLooksChange)
		{
			// The callback re-enters the profile through RunProfileFromLooksChange once
			// character-make finishes, whatever success value it passes.
			CharacterMakeContentDelivery delivery = new CharacterMakeContentDelivery(false, 0, CharacterMakeDeliveryType.MyProfile, ContentManager.NowContent, delegate(bool success)
			{
				this.StartCoroutine(this.RunProfileFromLooksChange(success));
			});
			ContentManager.ReqPushContentFromClass(typeof(CharacterMakeContent), delivery, null);
		}
		else
		{
			MyProfileContent contentMyProfile = this as MyProfileContent;
			RaidContent contentRaid = this as RaidContent;
			if (contentMyProfile != null)
			{
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
			}
			else if (contentRaid != null)
			{
				yield return base.StartCoroutine(contentRaid.ProfileAdditionalContentEndCallback());
				yield return base.StartCoroutine(this.RunChangeContentDispIn());
			}
			else
			{
				yield return base.StartCoroutine(this.RunChangeContentDispIn());
			}
		}
		// Called on every path to free assets released by the destroyed profile content.
		Resources.UnloadUnusedAssets();
		_Log.W("MenuContentBase.RunProfileContentAfterProcess() E");
		yield break;
	}
	/// <summary>
	/// Unregisters the content from ContentManager before destroying its GameObject, then clears
	/// the field so the next run creates a fresh one.
	/// </summary>
	private void ProfileContentDestroy()
	{
		if (this.profileContent != null)
		{
			ContentManager.RemoveContent(this.profileContent.gameObject);
			UnityEngine.Object.Destroy(this.profileContent.gameObject);
			this.profileContent = null;
		}
	}
	/// <summary>
	/// Same flow as RunProfileContent for deck making: lock, lazy create, register, optional gacha
	/// start callback, run, destroy, after-process, unlock.
	/// </summary>
	internal IEnumerator RunDeckMakeContent(DeckMakeAdditionalContent.SubScene initSubScene)
	{
		this.SetControl(false);
		if (this.deckMakeContent == null)
		{
			yield return base.StartCoroutine(DeckMakeAdditionalContent.Create(delegate(DeckMakeAdditionalContent _profileContent)
			{
				this.deckMakeContent = _profileContent;
			}));
			ContentManager.AddContent(this.deckMakeContent.gameObject);
			yield return 0;
		}
		// Gacha screens get a hook before deck make starts and another in
		// RunDeckMakeContentAfterProcess after it ends.
		GachaContent contentGacha = this as GachaContent;
		if (contentGacha != null)
		{
			yield return base.StartCoroutine(contentGacha.DeckMakeAdditionalContentStartCallback());
		}
		yield return base.StartCoroutine(this.deckMakeContent.Run(initSubScene));
		this.DeckMakeContentDestroy();
		yield return base.StartCoroutine(this.RunDeckMakeContentAfterProcess());
		this.RetControl();
		yield break;
	}
	/// <summary>
	/// Without a pending item-synth jump, deck make goes home, and mission select, raid and receipt
	/// box redisplay. Gacha runs its end callback then redisplays, and item synth pops its
	/// sub-scene. Other screen types only unload assets.
	/// </summary>
	private IEnumerator RunDeckMakeContentAfterProcess()
	{
		if (!this.isChangeItemSynth)
		{
			DeckMakeContent contentDeckMake = this as DeckMakeContent;
			MissionSelectContent contentMissionSelect = this as MissionSelectContent;
			RaidContent contentRaid = this as RaidContent;
			ItemSynthContent contentItemSynth = this as ItemSynthContent;
			GachaContent contentGacha = this as GachaContent;
			ReceiptBoxContent contentReceiptBox = this as ReceiptBoxContent;
			if (contentDeckMake != null)
			{
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
			}
			else if (contentMissionSelect != null || contentRaid != null || contentReceiptBox != null)
			{
				yield return base.StartCoroutine(this.RunChangeContentDispIn());
			}
			else if (contentGacha != null)
			{
				yield return base.StartCoroutine(contentGacha.DeckMakeAdditionalContentEndCallback());
				yield return base.StartCoroutine(this.RunChangeContentDispIn());
			}
			else if (contentItemSynth != null)
			{
				yield return base.StartCoroutine(contentItemSynth.RunPopSubScene());
			}
		}
		else
		{
			// Pushes item synth in ability reinforce mode for the chosen owned item. Its callback
			// reopens deck make on its List sub-scene through RunDeckMakeFromItemSynth.
			ItemSynthContentDelivery delivery = new ItemSynthContentDelivery(ItemSynthContent.SubScene.Reinforce, ItemSynthContent.SynthMode.Reinforce, ItemSynthContent.SynthCategory.Ability, ItemSynthContent.DispRightMenu.Hide, this.reinforceAbilityOwnedItemId, ContentManager.NowContent, delegate(bool success)
			{
				this.StartCoroutine(this.RunDeckMakeFromItemSynth(success));
			});
			ContentManager.ReqPushContentFromClass(typeof(ItemSynthContent), delivery, null);
		}
		Resources.UnloadUnusedAssets();
		yield break;
	}
	private void DeckMakeContentDestroy()
	{
		if (this.deckMakeContent != null)
		{
			ContentManager.RemoveContent(this.deckMakeContent.gameObject);
			UnityEngine.Object.Destroy(this.deckMakeContent.gameObject);
			this.deckMakeContent = null;
		}
	}
	/// <summary>
	/// Must be called while the deck-make content is still running, so the after-process that
	/// follows sees the flag.
	/// </summary>
	internal void DeckMakeSetChangeContentItemSynthContent(int reinforceAbilityOwnedItemId)
	{
		this.isChangeItemSynth = true;
		this.reinforceAbilityOwnedItemId = reinforceAbilityOwnedItemId;
	}
	/// <summary>
	/// Clears the pending jump first, so closing the reopened deck make takes the normal path.
	/// </summary>
	private IEnumerator RunDeckMakeFromItemSynth(bool success)
	{
		this.isChangeItemSynth = false;
		this.reinforceAbilityOwnedItemId = GlobalDefinition.NOT_AVAILABLE_INT;
		yield return base.StartCoroutine(this.RunDeckMakeContent(DeckMakeAdditionalContent.SubScene.List));
		yield break;
	}
	/// <summary>
	/// Used while the profile is open: it sets the looks-change flag, destroys the profile and runs
	/// the after-process at once, which pushes the character-make screen.
	/// </summary>
	internal IEnumerator ProfileSetChangeContentLooksChangeContent()
	{
		this.isChangeLooksChange = true;
		this.ProfileContentDestroy();
		yield return base.StartCoroutine(this.RunProfileContentAfterProcess());
		yield break;
	}
	/// <summary>
	/// Clears the flag, waits for the map to finish loading, then reopens the profile of the
	/// logged-in user.
	/// </summary>
	private IEnumerator RunProfileFromLooksChange(bool success)
	{
		this.isChangeLooksChange = false;
		yield return base.StartCoroutine(this.WaitLoadMap());
		yield return base.StartCoroutine(this.RunProfileContent(GameManager.UserData.ReferenceValue.id));
		yield break;
	}
	/// <summary>
	/// Loads the screen's map and waits for the load callback. My-profile always reloads, while the
	/// item box reloads only when its key differs from the loaded one. Other screens return at
	/// once.
	/// </summary>
	internal IEnumerator WaitLoadMap()
	{
		_Log.W("MenuContentBase.WaitLoadMap() S");
		MyProfileContent contentMyProfile = this as MyProfileContent;
		ItemBoxContent contentItemBox = this as ItemBoxContent;
		bool wait = true;
		if (contentMyProfile != null)
		{
			MapManager.Load(contentMyProfile.mapKey, contentMyProfile.mapParent.gameObject, delegate
			{
				wait = false;
			});
		}
		else if (contentItemBox != null)
		{
			// string.Compare returns 0 for equal keys, so wait becomes true only when a different
			// map is loaded.
			wait = (string.Compare(contentItemBox.mapKey, MapManager.instance.key) != 0);
			if (wait)
			{
				MapManager.Load(contentItemBox.mapKey, contentItemBox.mapParent.gameObject, delegate
				{
					wait = false;
				});
			}
		}
		else
		{
			wait = false;
		}
		// Polls once per frame; the Load callback sets wait to false through the captured local.
		while (wait)
		{
			yield return 0;
		}
		_Log.W("MenuContentBase.WaitLoadMap() E");
		yield break;
	}
	/// <summary>
	/// Convenience overloads: slot 0 and the Menu controller type, using the logged-in user's
	/// avatar by default.
	/// </summary>
	internal IEnumerator RunRenewAvatar()
	{
		UserData userData = GameManager.UserData.ReferenceValue;
		yield return base.StartCoroutine(this.RunRenewAvatar(0, userData.avatarInformation, AvatarControllerType.Menu));
		yield break;
	}
	internal IEnumerator RunRenewAvatar(UserData inUserData)
	{
		yield return base.StartCoroutine(this.RunRenewAvatar(0, inUserData.avatarInformation, AvatarControllerType.Menu));
		yield break;
	}
	internal IEnumerator RunRenewAvatar(int index, AvatarInformation avatarInformation)
	{
		yield return base.StartCoroutine(this.RunRenewAvatar(index, avatarInformation, AvatarControllerType.Menu));
		yield break;
	}
	/// <summary>
	/// Index 0 rebuilds avatar1 under menuTweenAvatar, and any other index rebuilds avatar2 under
	/// menuTweenAvatar2. The old model is cleaned and destroyed first, and null avatar info leaves
	/// the slot empty.
	/// </summary>
	internal IEnumerator RunRenewAvatar(int index, AvatarInformation avatarInformation, AvatarControllerType controllerType)
	{
		if (index == 0)
		{
			if (this.menuTweenAvatar == null)
			{
				yield break;
			}
			if (this.avatar1 != null)
			{
				this.avatar1.CleanAvatar();
				UnityEngine.Object.Destroy(this.avatar1.gameObject);
				this.avatar1 = null;
			}
			if (avatarInformation == null)
			{
				yield break;
			}
			MenuUtility.AvatarCreate(this.menuTweenAvatar.gameObject, avatarInformation, controllerType, delegate(AvatarController avt)
			{
				this.avatar1 = avt;
			});
			// AvatarCreate reports the model through the callback, so the coroutine polls each
			// frame until the field is set.
			while (this.avatar1 == null)
			{
				yield return 0;
			}
		}
		else
		{
			if (this.menuTweenAvatar2 == null)
			{
				yield break;
			}
			if (this.avatar2 != null)
			{
				this.avatar2.CleanAvatar();
				UnityEngine.Object.Destroy(this.avatar2.gameObject);
				this.avatar2 = null;
			}
			if (avatarInformation == null)
			{
				yield break;
			}
			MenuUtility.AvatarCreate(this.menuTweenAvatar2.gameObject, avatarInformation, controllerType, delegate(AvatarController avt2)
			{
				this.avatar2 = avt2;
			});
			while (this.avatar2 == null)
			{
				yield return 0;
			}
		}
		// Menu-type avatars get a pose fitted to the screen; the parent's Y rotation is reset so
		// only the avatar's own rotation counts.
		if (this.menuTweenAvatar != null && controllerType == AvatarControllerType.Menu)
		{
			// Example: a Boy model in ItemBoxContent gets scale 0.95 and Y rotation 155. A Girl
			// model there keeps scale 1 with rotation 155, and on other screens both stay 1 and
			// 180.
			bool isEquipCheck = this as FriendListContent != null || this as MyProfileContent != null || this as ItemBoxContent != null || this as ShopContent != null || this as MissionSelectContent != null || this as GachaContent != null || this as RaidContent != null;
			bool isBoy = avatarInformation.modelType == AvatarModelType.Boy;
			float scale = 1f;
			if (isEquipCheck && isBoy)
			{
				scale = 0.95f;
			}
			MenuUtility.SetLocalScaleXYZ(this.avatar1.gameObject, scale, scale, scale);
			float rotY = 180f;
			if (isEquipCheck)
			{
				rotY = 155f;
			}
			MenuUtility.SetLocalRotateY(this.menuTweenAvatar.gameObject, 0f);
			MenuUtility.SetLocalRotateY(this.avatar1.gameObject, rotY);
		}
		yield break;
	}
	/// <summary>
	/// Index 0 targets avatar1 and any other value avatar2; a missing avatar is ignored.
	/// </summary>
	internal void SetAvatarVisibleWeapon(int index, bool visible = true)
	{
		if (index == 0)
		{
			if (this.avatar1 != null)
			{
				this.avatar1.VisibleWeapon = visible;
			}
		}
		else if (this.avatar2 != null)
		{
			this.avatar2.VisibleWeapon = visible;
		}
	}
	/// <summary>
	/// Sets where menuTweenAvatar shows the avatar. Head items (hat, glasses, mask) move it closer:
	/// x from -0.44, y -0.5 (or -0.6 for Sex.Man), z -3.7. Otherwise x comes from -1.1, y is 0 and
	/// z is -1.8. Null equipData uses the default position.
	/// </summary>
	internal void AdjustAvatarPositionByEquip(EquippableItemData equipData)
	{
		MenuTween tween = this.menuTweenAvatar;
		float x = MenuUtility.AvaterGetPosX(-1.1f);
		float y = 0f;
		float z = -1.8f;
		if (equipData != null && (equipData.category_id == EquippableItemCategory.Hat || equipData.category_id == EquippableItemCategory.Glasses || equipData.category_id == EquippableItemCategory.Mask))
		{
			x = MenuUtility.AvaterGetPosX(-0.44f);
			y = -0.5f;
			z = -3.7f;
			if (GameManager.UserData.ReferenceValue.sex == Sex.Man)
			{
				y = -0.6f;
			}
		}
		tween.DispPos = new Vector3(x, y, z);
	}
	/// <summary>
	/// True only when that slot has an avatar and its tween is moving in or fully displayed.
	/// </summary>
	internal bool IsAvatarDisp(int index = 0)
	{
		bool result = false;
		if (index == 0)
		{
			if (this.avatar1 != null)
			{
				result = (this.menuTweenAvatar.IsStatusIn() || this.menuTweenAvatar.IsStatusDisp());
			}
		}
		else if (this.avatar2 != null)
		{
			result = (this.menuTweenAvatar2.IsStatusIn() || this.menuTweenAvatar2.IsStatusDisp());
		}
		return result;
	}
	/// <summary>
	/// Adds the condition that the tween's layer is at or above MenuScreen_2D_ForeGround, so an
	/// avatar on a background layer counts as not near.
	/// </summary>
	internal bool IsAvatarDispNearSide(int index)
	{
		bool result = this.IsAvatarDisp(index);
		if (index == 0)
		{
			if (this.menuTweenAvatar != null)
			{
				result &= (this.menuTweenAvatar.gameObject.layer >= LayerDefinition.MenuScreen_2D_ForeGround);
			}
		}
		else if (this.menuTweenAvatar2 != null)
		{
			result &= (this.menuTweenAvatar2.gameObject.layer >= LayerDefinition.MenuScreen_2D_ForeGround);
		}
		return result;
	}
	/// <summary>
	/// Answers from the list built by the last RenewReinforceList, so it stays stale until that is
	/// called again.
	/// </summary>
	internal bool IsReinforce(OwnedItemData ownedtemData)
	{
		return this.listReinforceItemData.Contains(ownedtemData);
	}
	/// <summary>
	/// First finds the strongest reinforcement catalyst the player owns and turns it into a rarity
	/// ceiling. Then it keeps each owned equipment and ability that IsReinforceBase accepts. The
	/// catalyst step must come first because IsReinforceBase reads the ceiling.
	/// </summary>
	internal void RenewReinforceList()
	{
		this.listReinforceItemData.Clear();
		this.reinforceCatalystRarityCategoryMax = RarityCategory.Common;
		int effectValueMax = 0;
		int[] catalystIds = ConsumableItemDatabase.MakeCategoryList(ConsumableItemCategory.ReinforcementCatalyst);
		for (int i = 0; i < catalystIds.Length; i++)
		{
			int masterId = catalystIds[i];
			ItemData itemData = Database<ItemDatabase, ItemData>.Get(masterId);
			List<OwnedItemData> ownedList = OwnedItemData.SearchOwnedListFromMasterId(masterId, GameManager.GetOwnedList(itemData.category_id).ListReferenceValue);
			foreach (OwnedItemData owned in ownedList)
			{
				// The effect value is cast to int, so any fraction is dropped before the
				// comparison.
				int effectValue = (int)owned.itemData.consumableItemData.effect_value;
				if (effectValue > effectValueMax)
				{
					effectValueMax = effectValue;
				}
			}
		}
		// With no catalysts the maximum stays 0 and the ceiling stays Common.
		if (effectValueMax > 0)
		{
			this.reinforceCatalystRarityCategoryMax = RarityCategoryExtensions.GetRarityCategory(effectValueMax);
		}
		List<OwnedEquippableItemData> equippableItems = GameManager.EquippableItems.ReferenceValue;
		foreach (OwnedEquippableItemData equippableItem in equippableItems)
		{
			if (this.IsReinforceBase(equippableItem))
			{
				this.listReinforceItemData.Add(equippableItem);
			}
		}
		List<OwnedAbilityData> abilities = GameManager.Abilities.ReferenceValue;
		foreach (OwnedAbilityData ability in abilities)
		{
			if (this.IsReinforceBase(ability))
			{
				this.listReinforceItemData.Add(ability);
			}
		}
	}
	/// <summary>
	/// Decides whether an owned item can be the base of a reinforce. Materials and work ids are
	/// rejected, and so is an item at both max level and max limit-over. An item above the catalyst
	/// ceiling or at max limit-over needs at least one valid material.
	/// </summary>
	private bool IsReinforceBase(OwnedItemData ownedItem)
	{
		ItemData itemData = ownedItem.itemData;
		bool isEquip = MenuUtility.IsItemEquip(itemData);
		bool isAbility = MenuUtility.IsItemAbility(itemData);
		if (!isEquip && !isAbility)
		{
			return false;
		}
		if (isEquip)
		{
			EquippableItemCategory equipCategory = itemData.equippableItemData.category_id;
			if (equipCategory == EquippableItemCategory.WeaponMaterial || equipCategory == EquippableItemCategory.ClothesMaterial)
			{
				return false;
			}
		}
		if (isAbility)
		{
			AbilityCategory abilityCategory = itemData.abilityData.category_id;
			if (abilityCategory == AbilityCategory.AbilityMaterial)
			{
				return false;
			}
		}
		// Owned ids at or above TestDefinition.WORK_ITEM_AVOID_ID are never reinforce bases.
		if (ownedItem.id >= TestDefinition.WORK_ITEM_AVOID_ID)
		{
			return false;
		}
		// Items that reach this line are expected to be OwnedReinforceItemData; any other type
		// would make the `as` cast null and the member access throw.
		bool isLimitOverMax = (ownedItem as OwnedReinforceItemData).limit_over >= itemData.commonItemData.MaxLimitOver;
		bool isEqualItemId = false;
		// At max level only limit-over is left, and that needs a copy of the same master item, so
		// isEqualItemId narrows the material search.
		if (ownedItem.Level >= ownedItem.MaxLevel)
		{
			if (isLimitOverMax)
			{
				return false;
			}
			isEqualItemId = true;
		}
		// Example: at max level but below max limit-over, with rarity within the ceiling, neither
		// condition holds and the item is accepted without a material search. At max limit-over,
		// it returns false above.
		if (isLimitOverMax || itemData.commonItemData.rarityCategory > this.reinforceCatalystRarityCategoryMax)
		{
			// Stops at the first usable material; only items of the same kind as the base are
			// searched.
			bool hasMaterial = false;
			if (isEquip)
			{
				List<OwnedEquippableItemData> equippableItems = GameManager.EquippableItems.ReferenceValue;
				foreach (OwnedEquippableItemData equippableItem in equippableItems)
				{
					if (this.IsReinforceMaterial(equippableItem, ownedItem, isEqualItemId))
					{
						hasMaterial = true;
						break;
					}
				}
			}
			else if (isAbility)
			{
				List<OwnedAbilityData> abilities = GameManager.Abilities.ReferenceValue;
				foreach (OwnedAbilityData ability in abilities)
				{
					if (this.IsReinforceMaterial(ability, ownedItem, isEqualItemId))
					{
						hasMaterial = true;
						break;
					}
				}
			}
			if (!hasMaterial)
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Public form that accepts a material of any master id.
	/// </summary>
	internal bool IsReinforceMaterial(OwnedItemData ownedItem, OwnedItemData ownedItemBase)
	{
		return this.IsReinforceMaterial(ownedItem, ownedItemBase, false);
	}
	/// <summary>
	/// A material must be the same kind as the base (equipment or ability), sellable, not a work
	/// id, and not the base itself. It must share the base's master id when isEqualItemId is set.
	/// Equipment must not be equipped, and abilities must not be set in a deck.
	/// </summary>
	private bool IsReinforceMaterial(OwnedItemData ownedItem, OwnedItemData ownedItemBase, bool isEqualItemId)
	{
		ItemData itemData = ownedItem.itemData;
		bool isEquip = MenuUtility.IsItemEquip(itemData);
		bool isAbility = MenuUtility.IsItemAbility(itemData);
		if (!isEquip && !isAbility)
		{
			return false;
		}
		if (isEquip != MenuUtility.IsItemEquip(ownedItemBase.itemData) || isAbility != MenuUtility.IsItemAbility(ownedItemBase.itemData))
		{
			return false;
		}
		if (!itemData.commonItemData.can_sell.GetSystemBool())
		{
			return false;
		}
		if (ownedItem.id >= TestDefinition.WORK_ITEM_AVOID_ID)
		{
			return false;
		}
		if (ownedItem.id == ownedItemBase.id)
		{
			return false;
		}
		if (isEqualItemId && itemData.id != ownedItemBase.itemData.id)
		{
			return false;
		}
		if (isEquip)
		{
			UserData referenceValue = GameManager.UserData.ReferenceValue;
			if (referenceValue.equipment.IsEquipped(ownedItem))
			{
				return false;
			}
		}
		else if (MenuUtility.IsDeckSet(ownedItem))
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Takes the target from the point-history data when present, otherwise from the user list
	/// data. It forwards the result to the caller and refreshes the record's like button only on
	/// Success.
	/// </summary>
	internal IEnumerator RunLike(MenuRecordFriend record, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		int user_id;
		string char_name;
		if (record.pointHistoryData != null)
		{
			user_id = record.pointHistoryData.target_user_id;
			char_name = record.pointHistoryData.target_user_name;
		}
		else
		{
			user_id = record.userListData.id;
			char_name = record.userListData.char_name;
		}
		yield return base.StartCoroutine(this.RunLike(user_id, char_name, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		}));
		if (delegateRunMessage != null)
		{
			delegateRunMessage(msgAfterAction);
		}
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			record.RenewButtonLike();
		}
		yield break;
	}
	/// <summary>
	/// Guest entries have no record to refresh, so only the callback receives the result.
	/// </summary>
	internal IEnumerator RunLike(MissionGuestData missionGuestData, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return base.StartCoroutine(this.RunLike(missionGuestData.user.id, missionGuestData.userProfileData.char_name, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		}));
		if (delegateRunMessage != null)
		{
			delegateRunMessage(msgAfterAction);
		}
		yield break;
	}
	internal IEnumerator RunLike(MenuRecordPlatoonMember record, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return base.StartCoroutine(this.RunLike(record.data.user_id, record.data.char_name, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		}));
		if (delegateRunMessage != null)
		{
			delegateRunMessage(msgAfterAction);
		}
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			record.RenewButtonLike();
		}
		yield break;
	}
	internal IEnumerator RunLike(MenuRecordRaidPlatoonMember record, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return base.StartCoroutine(this.RunLike(record.data.user_id, record.data.char_name, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		}));
		if (delegateRunMessage != null)
		{
			delegateRunMessage(msgAfterAction);
		}
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			record.RenewButtonLike();
		}
		yield break;
	}
	internal IEnumerator RunLike(MenuRecordGuildMember record, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return base.StartCoroutine(this.RunLike(record.UserId, record.Name, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		}));
		if (delegateRunMessage != null)
		{
			delegateRunMessage(msgAfterAction);
		}
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			record.RenewDisp();
		}
		yield break;
	}
	/// <summary>
	/// Checks locally whether a like is allowed. -1 shows the daily-limit dialog, another negative
	/// value shows the interval dialog, and anything else sends MessageFriendLike. The callback
	/// gets Non when the like was blocked locally.
	/// </summary>
	internal IEnumerator RunLike(int userId, string name, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		UnixTimeForServer lastLikedAt;
		int likeError = MenuUtility.LikeEnableCheck(userId, out lastLikedAt);
		if (likeError == -1)
		{
			string dialogText = MenuUtility.GetText("C_MENU_LIKE_ERROR_DAILY_MAX");
			MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Back, dialogText);
			yield return 0;
			yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
			MenuUtility.Destroy(dialog.gameObject);
		}
		else if (likeError < 0)
		{
			yield return base.StartCoroutine(this.RunLikeErrorInterval(lastLikedAt));
		}
		else
		{
			// Cleared so a result dialog is shown only for details received from this send.
			this.likePointDetailMy = null;
			this.likePointDetailYou = null;
			// Null text keys mean no confirm, success or error dialog is shown around the like
			// message itself.
			yield return base.StartCoroutine(this.RunMessageFriend(userId, name, typeof(MessageFriendLike), null, null, null, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}));
			// The result dialog needs both point details; they are set only when the server's
			// inner like code is SUCCESS.
			if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success && this.likePointDetailMy != null && this.likePointDetailYou != null)
			{
				MenuDialogLikeResult dialog = MenuDialogLikeResult.Create(null, this.likePointDetailMy, name, this.likePointDetailYou);
				yield return 0;
				MissionResultContent missionResultContent = this as MissionResultContent;
				if (missionResultContent != null)
				{
					// Mission results use a centered dialog; other screens keep its default
					// position.
					dialog.SetPosCenter();
				}
				yield return base.StartCoroutine(MenuDialogLikeResult.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
				// Counts one like toward quests, only after a like that returned details.
				yield return base.StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.Like, GlobalDefinition.NOT_AVAILABLE_INT, 1, null));
			}
		}
		if (delegateRunMessage != null)
		{
			delegateRunMessage(msgAfterAction);
		}
		yield break;
	}
	/// <summary>
	/// Shows when the next like becomes possible: lastLikedAt plus the INTERVAL_LIKE constant, in
	/// the timestamp's units, with the time coloured red. Example: 1000 plus 3600 gives 4600. A
	/// null timestamp shows nothing.
	/// </summary>
	private IEnumerator RunLikeErrorInterval(UnixTimeForServer lastLikedAt)
	{
		if (lastLikedAt != null)
		{
			string dialogText = null;
			long enableTime = lastLikedAt.ToInt64() + Database<GameConstantDatabase, GameConstantData>.Get("INTERVAL_LIKE").IntValue;
			string afterTime = MenuUtility.GetLikeAfterTimeString(new UnixTimeForServer(enableTime));
			dialogText = MenuUtility.GetText("C_MENU_LIKE_ERROR_INTERVAL", new object[]
			{
				MenuUtility.TextColorRed + afterTime + MenuUtility.TextColorWhite
			});
			if (dialogText != null)
			{
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Back, dialogText);
				yield return 0;
				yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
			}
		}
		yield break;
	}
	/// <summary>
	/// Record overload: the target id and name are read from the record, and the record can be
	/// removed from its list after the message.
	/// </summary>
	internal IEnumerator RunMessageFriend(MenuRecordFriend record, Type messageType, string strKeyConfirm, string strKeySuccess, string strKeyError, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		yield return base.StartCoroutine(this.RunMessageFriend(-1, null, record, messageType, strKeyConfirm, strKeySuccess, strKeyError, delegateRunMessage));
		yield break;
	}
	internal IEnumerator RunMessageFriend(int userId, string userName, Type messageType, string strKeyConfirm, string strKeySuccess, string strKeyError, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		yield return base.StartCoroutine(this.RunMessageFriend(userId, userName, null, messageType, strKeyConfirm, strKeySuccess, strKeyError, delegateRunMessage));
		yield break;
	}
	/// <summary>
	/// Builds one friend message from messageType and runs it with optional confirm, success and
	/// error texts. It refreshes friend data whenever a result came back, and handles the like
	/// result code. It may remove the record from its list, then reports the result.
	/// </summary>
	private IEnumerator RunMessageFriend(int userId, string userName, MenuRecordFriend record, Type messageType, string strKeyConfirm, string strKeySuccess, string strKeyError, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		if (record != null)
		{
			userId = record.userListData.id;
			userName = record.userListData.char_name;
		}
		MenuMessageBase msg = null;
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		bool isAfterSuccessRemoveRecord = false;
		bool isAfterFailureRemoveRecord = false;
		MenuSimpleDialog.Type simpleDialogType = MenuSimpleDialog.Type.OkCancel;
		if (messageType == typeof(MessageFriendPropose))
		{
			msg = new MessageFriendPropose(userId, null);
		}
		else if (messageType == typeof(MessageFriendWithdraw))
		{
			MessageFriendWithdraw.MessageSendData sendData = new MessageFriendWithdraw.MessageSendData();
			sendData.target_user_ids = new List<int>();
			sendData.target_user_ids.Add(userId);
			msg = new MessageFriendWithdraw(sendData, null);
			// Withdraw, accept, decline and cancel remove the record from its list on success;
			// propose and like keep it.
			isAfterSuccessRemoveRecord = true;
		}
		else if (messageType == typeof(MessageFriendAccept))
		{
			MessageFriendAccept.MessageSendData sendData2 = new MessageFriendAccept.MessageSendData();
			sendData2.target_user_ids = new List<int>();
			sendData2.target_user_ids.Add(userId);
			msg = new MessageFriendAccept(sendData2, null);
			isAfterSuccessRemoveRecord = true;
		}
		else if (messageType == typeof(MessageFriendDecline))
		{
			msg = new MessageFriendDecline(userId, null);
			isAfterSuccessRemoveRecord = true;
		}
		else if (messageType == typeof(MessageFriendCancel))
		{
			msg = new MessageFriendCancel(userId, null);
			// Cancel confirms with a revoke/cancel pair of buttons instead of OK/cancel.
			simpleDialogType = MenuSimpleDialog.Type.RevokeCancel;
			isAfterSuccessRemoveRecord = true;
		}
		else if (messageType == typeof(MessageFriendLike))
		{
			msg = new MessageFriendLike(userId, null);
		}
		else
		{
			// An unsupported type sends nothing, so msgAfterAction stays Non and none of the later
			// steps run.
			Debug.LogError("MenuContentBase.RunMessageFriend() Not supported Message:" + messageType.Name);
		}
		if (msg != null)
		{
			string strConfirm = null;
			string strSuccess = null;
			string strError = null;
			if (strKeyConfirm != null)
			{
				strConfirm = MenuUtility.GetText(strKeyConfirm, new object[]
				{
					userName
				});
				// For a propose when the friend list is already at FriendListContent.MaxFriendNum,
				// a caution text is appended to the confirm text after a blank line.
				if (this.friendData != null && this.friendData.friends.Count >= FriendListContent.MaxFriendNum && msg is MessageFriendPropose)
				{
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append(strConfirm);
					stringBuilder.Append("\n\n");
					stringBuilder.Append(MenuUtility.GetText("C_MENU_FRIENDLIST_PROPOSE_CONFIRM_CAUTION", new object[]
					{
						userName
					}));
					strConfirm = stringBuilder.ToString();
				}
			}
			if (strKeySuccess != null)
			{
				strSuccess = MenuUtility.GetText(strKeySuccess, new object[]
				{
					userName
				});
			}
			if (strKeyError != null)
			{
				strError = MenuUtility.GetText(strKeyError, new object[]
				{
					userName
				});
			}
			// ErrorAction.Cont lets the coroutine continue after an error, and the callback stores
			// the outcome.
			msg.isNextReady = true;
			yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, simpleDialogType, strConfirm, MenuSimpleDialog.Type.Ok, strSuccess, MenuSimpleDialog.Type.Ok, strError, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}));
		}
		// Any result other than Non refreshes friend data, because the server state may have
		// changed even on failure. The friend list also updates its right-menu badge.
		if (msgAfterAction != MessageResultCodeUtility.AfterExpectAction.Non)
		{
			yield return base.StartCoroutine(this.RunFriendDataRenew());
			FriendListContent friendContent = this as FriendListContent;
			if (friendContent != null)
			{
				friendContent.RenewRightMenuButtonBadge();
			}
		}
		// A Success for the message can still carry an inner like code. SUCCESS stores the point
		// details for RunLike, and the interval code shows when liking is allowed again.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success && messageType == typeof(MessageFriendLike))
		{
			MessageFriendLike.MessageRecieveData recieveData = msg.recievedData as MessageFriendLike.MessageRecieveData;
			MessageResultCode result_code = recieveData.liked_result_code;
			if (result_code == MessageResultCode.SUCCESS)
			{
				this.likePointDetailMy = recieveData.detail;
				this.likePointDetailYou = recieveData.target_detail;
			}
			else if (result_code == MessageResultCode.LIKE_TO_SAME_USER_IN_INTERVAL)
			{
				yield return base.StartCoroutine(this.RunLikeErrorInterval(recieveData.liked_at));
			}
		}
		if (record != null && msgAfterAction != MessageResultCodeUtility.AfterExpectAction.Non)
		{
			// Removal follows the success or failure flag chosen for the message type.
			bool isRemove = (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success && isAfterSuccessRemoveRecord) || (msgAfterAction != MessageResultCodeUtility.AfterExpectAction.Success && isAfterFailureRemoveRecord);
			if (isRemove)
			{
				// The list is read before ReqDeleteFromList, and the loop waits until its removal
				// has finished.
				RecordList recordListEsc = record.RecordList;
				record.ReqDeleteFromList();
				if (recordListEsc != null)
				{
					while (!recordListEsc.IsRemoveEnd())
					{
						yield return 0;
					}
				}
			}
		}
		if (delegateRunMessage != null)
		{
			delegateRunMessage(msgAfterAction);
		}
		yield break;
	}
	/// <summary>
	/// Returns the current sub-scene of the first matching screen type, or null for screens without
	/// sub-scenes.
	/// </summary>
	private MenuContentSubBase GetSubScene()
	{
		MenuContentSubBase result = null;
		GachaContent contentGacha = this as GachaContent;
		ItemBoxContent contentItemBox = this as ItemBoxContent;
		ItemSynthContent contentItemSynth = this as ItemSynthContent;
		MissionSelectContent contentMissionSelect = this as MissionSelectContent;
		RaidContent contentRaid = this as RaidContent;
		ShopContent contentShop = this as ShopContent;
		ReceiptBoxContent contentReceiptBox = this as ReceiptBoxContent;
		if (contentGacha != null)
		{
			result = contentGacha.GetNowSubScene();
		}
		else if (contentItemBox != null)
		{
			result = contentItemBox.GetNowSubScene();
		}
		else if (contentItemSynth != null)
		{
			result = contentItemSynth.GetNowSubScene();
		}
		else if (contentMissionSelect != null)
		{
			result = contentMissionSelect.GetNowSubScene();
		}
		else if (contentRaid != null)
		{
			result = contentRaid.GetNowSubScene();
		}
		else if (contentShop != null)
		{
			result = contentShop.GetNowSubScene();
		}
		else if (contentReceiptBox != null)
		{
			result = contentReceiptBox.GetNowSubScene();
		}
		return result;
	}
	/// <summary>
	/// Default hide also hides the menu background at the end.
	/// </summary>
	internal IEnumerator RunChangeContentDispOut()
	{
		yield return base.StartCoroutine(this.RunChangeContentDispOut(false));
		yield break;
	}
	/// <summary>
	/// Hides the screen before another content is shown over it. It runs the type-specific pre
	/// steps and closes any open item dialog. Then it saves the title type and right-menu flags,
	/// hides the title, right menu and sub-scene together, and waits for all to end.
	/// </summary>
	internal IEnumerator RunChangeContentDispOut(bool dispMenuBg)
	{
		MenuContentSubBase sub = this.GetSubScene();
		MissionSelectContent contentMissionSelect = this as MissionSelectContent;
		RaidContent contentRaid = this as RaidContent;
		ItemBoxContent contentItemBox = this as ItemBoxContent;
		ShopContent contentShop = this as ShopContent;
		ItemSynthContent contentItemSynthContent = this as ItemSynthContent;
		MenuDialogItem dialogItem = null;
		if (contentMissionSelect != null)
		{
			contentMissionSelect.ReqDispOutStatusWindow();
		}
		else if (contentRaid != null)
		{
			// Raid fades its background filter over 0.25 seconds and waits that long before hiding
			// its title.
			contentRaid.SetBgFillterColor(false, 0.25f);
			yield return new WaitForSeconds(0.25f);
			contentRaid.title.ReqDispOut();
		}
		else if (contentItemBox != null)
		{
			ItemBoxContentSubBase subBase = sub as ItemBoxContentSubBase;
			if (subBase != null)
			{
				dialogItem = subBase.dialogItem;
			}
		}
		else if (contentShop != null)
		{
			ShopContentSubBase subBase2 = sub as ShopContentSubBase;
			if (subBase2 != null)
			{
				dialogItem = subBase2.dialogItem;
			}
		}
		else if (contentItemSynthContent != null)
		{
			// For item synth, dispMenuBg controls the synth demo background instead of only the
			// normal one.
			this.MenuBgSynthDemoSetActive(dispMenuBg);
		}
		if (dialogItem != null)
		{
			dialogItem.ReqDispOut();
			while (!dialogItem.IsDispOutEnd())
			{
				yield return 0;
			}
		}
		// Saved before hiding, because RunChangeContentDispIn uses these values to restore the
		// same title type and right-menu buttons.
		this.titleTypeBak = this.titleAmount.NowType;
		this.rightMenuDispGoBaseBack = this.rightMenu.IsDispGoBase();
		this.rightMenuDispGoButtonBack = this.rightMenu.IsDispGoButton();
		this.TitleAmountReqDisp(false);
		this.rightMenu.ReqDisp(false);
		// The sub-scene, right menu and title animate out in parallel; the waits below only finish
		// once all are done.
		if (sub != null)
		{
			sub.ReqDispOut();
			while (!sub.IsDispOutEnd())
			{
				yield return 0;
			}
		}
		while (!this.RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}
		while (!this.titleAmount.IsDispOutEnd())
		{
			yield return 0;
		}
		// The mission map is hidden after the other parts finish, so it goes last.
		if (contentMissionSelect != null)
		{
			contentMissionSelect.map.ReqDispOut();
			while (!contentMissionSelect.map.IsDispOutEnd())
			{
				yield return 0;
			}
		}
		if (!dispMenuBg)
		{
			this.MenuBgSetActive(false);
		}
		yield break;
	}
	/// <summary>
	/// Default show: title on and box-limit check on.
	/// </summary>
	internal IEnumerator RunChangeContentDispIn()
	{
		yield return base.StartCoroutine(this.RunChangeContentDispIn(true, true));
		yield break;
	}
	/// <summary>
	/// Shows this screen again after a nested content closes. It waits 0.2 s, turns the background
	/// on, and runs type-specific steps. It restores the saved title and right-menu state, shows
	/// the sub-scene, waits for them, reopens the item dialog, and can check the box limit.
	/// </summary>
	internal IEnumerator RunChangeContentDispIn(bool dispTitle, bool checkBoxLimit)
	{
		MenuContentSubBase sub = this.GetSubScene();
		MissionSelectContent contentMissionSelect = this as MissionSelectContent;
		RaidContent contentRaid = this as RaidContent;
		ItemBoxContent contentItemBox = this as ItemBoxContent;
		ShopContent contentShop = this as ShopContent;
		ItemSynthContent contentItemSynthContent = this as ItemSynthContent;
		GachaContent contentGacha = this as GachaContent;
		yield return new WaitForSeconds(0.2f);
		this.MenuBgSetActive(true);
		if (contentMissionSelect != null)
		{
			contentMissionSelect.map.ReqDispIn();
			while (!contentMissionSelect.map.IsDispInEnd())
			{
				yield return 0;
			}
		}
		else if (contentRaid != null)
		{
			// When raid's title type is Max, raid shows its own title and the shared title bar is
			// skipped.
			if (contentRaid.GetCurrentMenuTitleAmountType() == MenuTitleAmount.Type.Max)
			{
				contentRaid.title.Change(contentRaid.SubSceneId);
				contentRaid.title.ReqDispIn();
				dispTitle = false;
			}
			contentRaid.SetBgFillterColor(contentRaid.IsRaidIn, 0.25f);
			yield return new WaitForSeconds(0.25f);
		}
		else if (contentItemSynthContent != null)
		{
			this.MenuBgSynthDemoSetActive(true);
		}
		else if (contentGacha != null)
		{
			// Gacha turns the background back off right after the shared step turned it on.
			this.MenuBgSetActive(false);
		}
		this.TitleAmountChange(this.titleTypeBak);
		// A saved Invalid type means there was no title to restore, so the title bar is not shown.
		if (this.titleTypeBak == MenuTitleAmount.Type.Invalid)
		{
			dispTitle = false;
		}
		if (dispTitle)
		{
			this.TitleAmountReqDisp(true);
		}
		// Passes the go-base and go-button states saved by RunChangeContentDispOut, so the menu
		// reappears as it was.
		this.rightMenu.ReqDisp(true, this.rightMenuDispGoBaseBack, this.rightMenuDispGoButtonBack);
		if (sub != null)
		{
			sub.ReqDispIn();
		}
		while (!this.RightMenuIsDispInEndAll())
		{
			yield return 0;
		}
		if (dispTitle)
		{
			while (!this.titleAmount.IsDispInEnd())
			{
				yield return 0;
			}
		}
		if (sub != null)
		{
			while (!sub.IsDispInEnd())
			{
				yield return 0;
			}
		}
		// Only item box and shop reopen their item dialog; mission select reopens its status
		// window and raid neither.
		MenuDialogItem dialogItem = null;
		if (contentMissionSelect != null)
		{
			contentMissionSelect.ReqDispInStatusWindow();
		}
		else if (contentRaid == null)
		{
			if (contentItemBox != null)
			{
				ItemBoxContentSubBase subBase = sub as ItemBoxContentSubBase;
				if (subBase != null)
				{
					dialogItem = subBase.dialogItem;
				}
			}
			else if (contentShop != null)
			{
				ShopContentSubBase subBase2 = sub as ShopContentSubBase;
				if (subBase2 != null)
				{
					dialogItem = subBase2.dialogItem;
				}
			}
		}
		if (dialogItem != null)
		{
			dialogItem.ReqDispIn();
			while (!dialogItem.IsDispInEnd())
			{
				yield return 0;
			}
		}
		// After the screen is visible, mission select and gacha check the box limit when
		// checkBoxLimit is true.
		if (checkBoxLimit)
		{
			if (contentMissionSelect != null)
			{
				yield return base.StartCoroutine(contentMissionSelect.RunCheckBoxLimit());
			}
			else if (contentGacha != null)
			{
				yield return base.StartCoroutine(contentGacha.RunCheckBoxLimit());
			}
		}
		yield break;
	}
	/// <summary>
	/// Shows the error for the category from GameManager.CheckCannotAction: the ability key for
	/// Ability, no dialog for LimitValue, and the item key for any other category. The delegate
	/// then gets true only when a dialog was shown.
	/// </summary>
	internal IEnumerator RunCheckBoxOver(string strKeyErrorItemBox, string strKeyErrorAbilityBox, MenuUtility.DelegateIsError delegateIsError)
	{
		ItemCategory itemCategory = GameManager.CheckCannotAction;
		string strKey = null;
		if (itemCategory != ItemCategory.Ability)
		{
			if (itemCategory != ItemCategory.LimitValue)
			{
				strKey = strKeyErrorItemBox;
			}
		}
		else
		{
			strKey = strKeyErrorAbilityBox;
		}
		if (strKey != null)
		{
			MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuUtility.GetText(strKey));
			yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
			MenuUtility.Destroy(dialog.gameObject);
		}
		if (delegateIsError != null)
		{
			delegateIsError(strKey != null);
		}
		yield break;
	}
	/// <summary>
	/// Virtual so screens can change what tapping a friend record does. The extra
	/// SetControl/RetControl pair nests around the one in RunProfileContent.
	/// </summary>
	internal virtual IEnumerator OnClickMenuRecordFriend(MenuRecordFriend record)
	{
		this.SetControl(false);
		yield return base.StartCoroutine(this.RunProfileContent(record));
		this.RetControl();
		yield break;
	}
	internal virtual IEnumerator OnClickMenuRecordFriend(int userid)
	{
		this.SetControl(false);
		yield return base.StartCoroutine(this.RunProfileContent(userid));
		this.RetControl();
		yield break;
	}
	/// <summary>
	/// The mail target is taken from point-history data when present, otherwise from the user list
	/// data. Input is restored as soon as the dialog has finished opening, not when it closes.
	/// </summary>
	internal IEnumerator OnClickMenuRecordFriendButtonMailCreate(MenuRecordFriend record)
	{
		this.SetControl(false);
		this.MailDialogCreate();
		int user_id;
		string char_name;
		if (record.pointHistoryData != null)
		{
			user_id = record.pointHistoryData.target_user_id;
			char_name = record.pointHistoryData.target_user_name;
		}
		else
		{
			user_id = record.userListData.id;
			char_name = record.userListData.char_name;
		}
		this.mailCreateDialog.InitCreate(user_id, char_name);
		// One frame lets InitCreate take effect before the open animation starts.
		yield return 0;
		this.mailCreateDialog.ReqDispIn();
		while (!this.mailCreateDialog.IsDispInEnd())
		{
			yield return 0;
		}
		this.RetControl();
		yield break;
	}
	internal IEnumerator OnClickMenuRecordFriendButtonMail(MenuRecordFriend record)
	{
		yield return base.StartCoroutine(this.OnClickMenuRecordFriendButtonMailCreate(record));
		yield break;
	}
	/// <summary>
	/// Opens the read dialog for the record and restores input once it is fully shown.
	/// </summary>
	internal IEnumerator OnClickMenuRecordMail(MenuRecordMail record)
	{
		this.SetControl(false);
		this.MailDialogCreate();
		this.mailDetailDialog.InitDetail(record);
		yield return 0;
		this.mailDetailDialog.ReqDispIn();
		while (!this.mailDetailDialog.IsDispInEnd())
		{
			yield return 0;
		}
		this.RetControl();
		yield break;
	}
	/// <summary>
	/// Keeps input locked while the reply dialog opens, then enables it while waiting for the
	/// dialog to end. Example from a prior state X: the pushes store X then false, and the two pops
	/// return false then X. A Failure result turns the record's reply button off.
	/// </summary>
	internal IEnumerator OnClickMenuRecordMailButtonReply(MenuRecordMail record)
	{
		this.SetControl(false);
		this.MailDialogCreate();
		this.mailCreateDialog.InitCreate(record.mailData.userId, record.mailData.userName);
		yield return 0;
		this.mailCreateDialog.ReqDispIn();
		while (!this.mailCreateDialog.IsDispInEnd())
		{
			yield return 0;
		}
		this.SetControl(true);
		while (!this.mailCreateDialog.IsEnd())
		{
			yield return 0;
		}
		this.RetControl();
		if (this.mailCreateDialog.GetResult() == MenuMailDialog.Result.Failure)
		{
			record.RenewButtonReply(false);
		}
		this.RetControl();
		yield break;
	}
	/// <summary>
	/// Only records in Send mode build a delete message; for other modes msg stays null, nothing is
	/// sent, and control is simply restored.
	/// </summary>
	internal IEnumerator OnClickMenuRecordMailButtonDelete(MenuRecordMail record)
	{
		this.SetControl(false);
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		string strConfirm = MenuUtility.GetText("C_MENU_MAIL_DIALOG_DELETE_CONFIRM");
		string strSuccess = MenuUtility.GetText("C_MENU_MAIL_DIALOG_DELETE_SUCCESS");
		string strError = MenuUtility.GetText("C_MENU_MAIL_DIALOG_DELETE_ERROR");
		MenuMessageBase msg = null;
		if (record.NowMode == MenuRecordMail.Mode.Send)
		{
			msg = new MessageMailDeleteSent(record.mailData.id, null);
		}
		if (msg != null)
		{
			yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, MenuSimpleDialog.Type.DeleteCancel, strConfirm, MenuSimpleDialog.Type.Ok, strSuccess, MenuSimpleDialog.Type.Ok, strError, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}));
		}
		// On success the record is removed, and after the removal ends the title bar's sent-mail
		// count is set to the list's remaining count.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			RecordList recordList = record.RecordList;
			if (recordList != null)
			{
				record.ReqDeleteFromList();
				while (!recordList.IsRemoveEnd())
				{
					yield return 0;
				}
				if (this.titleAmount != null)
				{
					this.titleAmount.SetMailSendNow(recordList.Count);
					this.TitleAmountRenew();
				}
			}
		}
		this.RetControl();
		yield break;
	}
}
