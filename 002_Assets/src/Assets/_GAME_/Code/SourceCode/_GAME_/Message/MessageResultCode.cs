/// <summary>
/// Turns raw server result codes into MessageResultCode values and sorts them for error handling.
/// Change checks an integer against the range 0 to 9999 and against the enum's defined members.
/// MakeEtcErrorMessage builds the generic error text for a code. IsFatal and IsNonFatal split codes
/// by one fixed list of recoverable codes, with everything else treated as fatal. AfterExpectAction
/// is declared here but none of these methods uses it.
/// </summary>
internal static class MessageResultCodeUtility
{
	internal static MessageResultCode Change(int data)
	{
		MessageResultCode result;

		try
		{
			int num = data;
			// Anything below 0, or at 10000 and above, maps to Non. For example, -1 and 10000 both
			// give Non, while 9999 goes on to the defined check.
			if (num < 0 || 10000 <= num)
			{
				Debug.LogError("MessageResultCode#Change over data=[" + data + "]");
				result = MessageResultCode.Non;
			}
			else if (Utility.IsEnumDefined(typeof(MessageResultCode), num) == true)
			{
				result = (MessageResultCode)num;
			}
			else
			{
				// An in-range value that is not a named member is logged but still cast and
				// returned. An undefined code such as 4321 therefore reaches callers as its number
				// rather than as Non.
				Debug.LogError("MessageResultCode#Change not found data=[" + data + "] num=" + num);
				result = (MessageResultCode)num;
			}
		}
		catch (System.Exception e)
		{
			// An exception raised during the checks falls back to Non, the same as an out-of-range
			// value.
			Debug.LogError("MessageResultCode#Change wrong data=[" + data + "] e=" + e);
			result = MessageResultCode.Non;
		}

		return result;
	}

	internal enum AfterExpectAction
	{
		Non,
		Success,
		ErrorSupport,
		ErrorUnexpected,
		ErrorAbort,

		/// <summary>
		/// Follows ErrorAbort, so its value is 5, one past the last action.
		/// </summary>
		Kind,
	}

	private static string MakeEtcErrorMessage(MessageResultCode resultCode)
	{
		// The placeholders stay "-" when no game is running or no session exists, so the template
		// still gets all three arguments.
		string userId = "-";
		string sessionId = "-";
		if (GameManager.ExecuteGame == true)
		{
			userId = GameManager.UserId.ToString();
		}
		if (GameManager.IsSession == true)
		{
			sessionId = GameManager.SessionId;
		}

		string resultCodeText = ((int)resultCode).ToString();
		// The localized template receives the numeric code as {0}, the user id as {1} and the
		// session id as {2}. For example, code 103 for user 42 outside a session passes "103",
		// "42" and "-".
		string errorText = string.Format(TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_ETC"), resultCodeText, userId, sessionId);

		return errorText;
	}

	internal static string MakeEtcErrorMessage(MessageResultCode resultCode, Message message, object info)
	{
		string errorText = MakeEtcErrorMessage(resultCode);

		// The extra lines are appended only when GlobalDefinition.Debug is true; otherwise the
		// text is just the filled template.
		if (GlobalDefinition.Debug == true)
		{
			errorText += "\n";

			if (message != null)
			{
				errorText += "\nrequest=" + message.GetType().Name;
			}
			// resultCode is formatted as an enum, so a defined code shows its name and an
			// undefined one shows its number.
			errorText += "\nerror=" + resultCode;
			if (info != null)
			{
				errorText += "\ninfo=" + info;
			}
		}

		return errorText;
	}

	/// <summary>
	/// リトライしてもどうしようもないエラー
	/// </summary>
	internal static bool IsFatal(MessageResultCode resultCode)
	{
		// Exact complement of IsNonFatal. Any code missing from that list counts as fatal,
		// including Non and undefined numbers.
		return !IsNonFatal(resultCode);
	}

	/// <summary>
	/// リトライしたら解決するエラー
	/// </summary>
	internal static bool IsNonFatal(MessageResultCode resultCode)
	{
		// Acts as a whitelist. A new recoverable code must be added to this condition, or IsFatal
		// will report it as fatal.
		bool result = false;

		if (resultCode == MessageResultCode.SHORTAGE_CRYSTAL ||
			resultCode == MessageResultCode.EXCESS_CRYSTAL ||
			resultCode == MessageResultCode.SHORTAGE_GILL ||
			resultCode == MessageResultCode.EXCESS_GILL ||
			resultCode == MessageResultCode.SHORTAGE_FRIEND_POINT ||
			resultCode == MessageResultCode.EXCESS_FRIEND_POINT ||
			resultCode == MessageResultCode.SHORTAGE_CLASS_POINT ||
			resultCode == MessageResultCode.EXCESS_CLASS_POINT ||
			resultCode == MessageResultCode.SHORTAGE_ACTION_POINT ||
			resultCode == MessageResultCode.ACTION_POINT_FULL ||
			resultCode == MessageResultCode.SHORTAGE_RESCUE_ACTION_POINT ||
			resultCode == MessageResultCode.RESCUE_ACTION_POINT_FULL ||
			resultCode == MessageResultCode.SHORTAGE_TRADE_ACTION_POINT ||
			resultCode == MessageResultCode.TRADE_ACTION_POINT_FULL ||

			resultCode == MessageResultCode.MISSION_ALREADY_RECOVERED ||

			resultCode == MessageResultCode.USER_BANNED ||

			resultCode == MessageResultCode.ALREADY_LOGIN_BONUS ||
			resultCode == MessageResultCode.LOGIN_BONUS_NOT_FOUND ||

			resultCode == MessageResultCode.ALREADY_SPREAD ||
			resultCode == MessageResultCode.UNKNOWN_INVITATION ||
			resultCode == MessageResultCode.TOO_MANY_INVITATION_COUNT ||
			resultCode == MessageResultCode.ALREADY_INVITE_ID ||
			resultCode == MessageResultCode.ALREADY_DEVICE_TOKEN ||

			resultCode == MessageResultCode.CAMPAIGN_NOT_FOUND ||
			resultCode == MessageResultCode.CAMPAIGN_NOT_ACCEPTED ||
			resultCode == MessageResultCode.SERIAL_NOT_FOUND ||
			resultCode == MessageResultCode.ALREADY_SERIAL ||

			resultCode == MessageResultCode.TOO_MANY_SERIAL_INPUT ||

			resultCode == MessageResultCode.INVALID_CHARACTER_NAME ||
			resultCode == MessageResultCode.FAILED_CHECK_PASSWORD ||
			resultCode == MessageResultCode.USER_LOCK_OUT ||
			resultCode == MessageResultCode.PASSWORD_EXPIRED ||

			resultCode == MessageResultCode.SAME_CATEGORY_BOOST_ITEM_IN_USE ||
			resultCode == MessageResultCode.DAILY_ITEM_USE_LIMIT_OVER ||

			resultCode == MessageResultCode.DECK_NAME_CONTAIN_NG_WORD ||

			resultCode == MessageResultCode.FRIENDSHIP_NOT_FOUND ||
			resultCode == MessageResultCode.FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED ||
			resultCode == MessageResultCode.TARGET_FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED ||
			resultCode == MessageResultCode.FRIENDSHIP_PROPOSING_COUNT_MAX_EXCEEDED ||
			resultCode == MessageResultCode.TARGET_FRIENDSHIP_PROPOSED_COUNT_MAX_EXCEEDED ||
			resultCode == MessageResultCode.FRIENDSHIP_ALREADY_PROPOSING ||
			resultCode == MessageResultCode.FRIENDSHIP_ALREADY_PROPOSED ||
			resultCode == MessageResultCode.FRIENDSHIP_ALREADY_ACCEPTED ||
			resultCode == MessageResultCode.BLACKLIST_COUNT_MAX_EXCEEDED ||
			resultCode == MessageResultCode.FRIENDSHIP_NOT_PROPOSING ||

			resultCode == MessageResultCode.TIMEOUT_TO_APP_STORE ||
			resultCode == MessageResultCode.TIMEOUT_TO_GOOGLE_PLAY ||
			resultCode == MessageResultCode.INVALID_BUY_DISCOUNT_ITEM_ON_NORMAL_SHOP ||
			resultCode == MessageResultCode.INVALID_BUY_ON_WRONG_DISCOUNT_SHOP ||

			resultCode == MessageResultCode.RESCUE_REQUEST_NOT_FOUND ||

			resultCode == MessageResultCode.MISSION_ENTRY_ITEM_NOT_ENOUGH ||

			resultCode == MessageResultCode.RAID_COMPLETED ||

			resultCode == MessageResultCode.TEAM_BOARD_MESSAGE_CONTAIN_NG_WORD ||
			resultCode == MessageResultCode.TEAM_NOT_JOINED ||
			resultCode == MessageResultCode.MAIL_CONTAIN_NG_WORD ||

			resultCode == MessageResultCode.DAILY_LIKE_COUNT_EXCEEDED ||

			resultCode == MessageResultCode.DECISION_VOTE_NOT_ACCEPTED ||

			resultCode == MessageResultCode.GUILD_NOT_FOUND ||
			resultCode == MessageResultCode.ALREADY_JOINED_GUILD ||
			resultCode == MessageResultCode.GUILD_NAME_CONTAIN_NG_WORD ||
			resultCode == MessageResultCode.GUILD_CREATTION_NOT_ENOUGH_USER_LEVEL ||
			resultCode == MessageResultCode.NOT_JOINED_GUILD ||
			resultCode == MessageResultCode.NOT_PROPOSING_GUILD ||
			resultCode == MessageResultCode.GUILD_CATEGORY_NOT_FOUND ||
			resultCode == MessageResultCode.GUILD_POLICY_NOT_FOUND ||
			resultCode == MessageResultCode.MISSING_GUILD_RIGHT ||
			resultCode == MessageResultCode.GUILD_MAX_MEMBER_COUNT_EXCEEDED ||
			resultCode == MessageResultCode.GUILD_MAX_SUB_LEADER_COUNT_EXCEEDED ||
			resultCode == MessageResultCode.NOT_SUB_LEADER ||
			resultCode == MessageResultCode.LEADER_NOT_ALLOWED_LEAVE_GUILD ||
			resultCode == MessageResultCode.RECREATE_GUILD_PENALTY ||
			resultCode == MessageResultCode.GUILD_POINT_NOT_FOUND ||
			resultCode == MessageResultCode.INVALID_ITEM_TO_SUPPLY
		)
		{
			result = true;
		}
		return result;
	}
}
