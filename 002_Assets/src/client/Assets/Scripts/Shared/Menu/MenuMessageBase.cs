/*
 * A Message subclass that turns the server result into an AfterAction and decides whether a finish
 * counts as handled. The base class gets the static OnMessageFinishedCallback, while the caller's
 * callback is stored separately and is asked first. OnNetworkFinishedContent records the reason
 * text and extra error text, and maps the result code to one of four values: Success; ErrorAbort
 * for fatal codes; ErrorSupport when delegateIsErrorSupport accepts the code; ErrorUnexpected
 * otherwise.
 */
using System;
using System.Collections;

internal class MenuMessageBase : Message
{
	internal delegate bool DelegateIsErrorSupport(MessageResultCode resultCode);

	private MenuMessageBase.DelegateIsErrorSupport delegateIsErrorSupport;

	internal MessageResultCodeUtility.AfterExpectAction AfterAction
	{
		get;
		set;
	}

	internal string StrEtcError
	{
		get;
		private set;
	}

	internal string StrErrorReason
	{
		get;
		private set;
	}

	private Message.FinishedCallback OnOriginalFinished
	{
		get;
		set;
	}

	/// <summary>
	/// The support delegate is called for every code that is neither success nor fatal, so it must
	/// be non-null.
	/// </summary>
	internal MenuMessageBase(MenuMessageBase.DelegateIsErrorSupport delegateIsErrorSupport, Message.FinishedCallback onFinished) : base(new Message.FinishedCallback(MenuMessageBase.OnMessageFinishedCallback))
	{
		this.OnOriginalFinished = onFinished;
		this.delegateIsErrorSupport = delegateIsErrorSupport;
	}

	protected override void OnClearState()
	{
		base.OnClearState();
		// Reset to Non; if the finish callback later sees Non without a connection error, its
		// switch throws.
		this.AfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
	}

	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
	{
		_Log.W("MenuMessageBase.OnNetworkFinishedContent() S success:" + success + " resultCode:" + resultCode);
		_Log.W(" Message:" + base.GetType().Name);
		if (resultCode == MessageResultCode.Success)
		{
			this.AfterAction = MessageResultCodeUtility.AfterExpectAction.Success;
		}
		else if (MessageResultCodeUtility.IsFatal(resultCode))
		{
			this.AfterAction = MessageResultCodeUtility.AfterExpectAction.ErrorAbort;
		}
		else if (this.delegateIsErrorSupport(resultCode))
		{
			this.AfterAction = MessageResultCodeUtility.AfterExpectAction.ErrorSupport;
		}
		else
		{
			this.AfterAction = MessageResultCodeUtility.AfterExpectAction.ErrorUnexpected;
		}
		// Reason and extra error text are recorded for every result code, including Success.
		this.StrErrorReason = resultCode.GetReasonText();
		this.StrEtcError = MessageResultCodeUtility.MakeEtcErrorMessage(resultCode, this, null);
		_Log.W("MenuMessageBase.OnNetworkFinishedContent() E AfterAction:" + this.AfterAction);
		return true;
	}

	private static bool OnMessageFinishedCallback(Message message)
	{
		MenuMessageBase menuMessageBase = message as MenuMessageBase;
		// The cast assumes every message routed here is a MenuMessageBase. A true result from the
		// caller's callback ends handling before any classification.
		if (menuMessageBase.OnOriginalFinished != null && menuMessageBase.OnOriginalFinished(message))
		{
			return true;
		}
		_Log.W("MenuMessageBase.OnMessageFinishedCallback() S");
		_Log.W(" Message:" + message.GetType().Name);
		bool result;
		// A connection error overrides the stored result: it is marked ErrorSupport and reported
		// as not handled.
		if (message.errorType == MessageErrorType.Connect)
		{
			menuMessageBase.AfterAction = MessageResultCodeUtility.AfterExpectAction.ErrorSupport;
			result = false;
		}
		else
		{
			// Only ErrorAbort returns false; Success, ErrorSupport and ErrorUnexpected all return
			// true.
			switch (menuMessageBase.AfterAction)
			{
			case MessageResultCodeUtility.AfterExpectAction.Success:
				result = true;
				break;
			case MessageResultCodeUtility.AfterExpectAction.ErrorAbort:
				result = false;
				break;
			case MessageResultCodeUtility.AfterExpectAction.ErrorSupport:
			case MessageResultCodeUtility.AfterExpectAction.ErrorUnexpected:
				result = true;
				break;
			default:
				throw new Exception("wrong AfterAction=" + menuMessageBase.AfterAction);
			}
		}
		_Log.W("MenuMessageBase.OnMessageFinishedCallback() E ret:" + result + " AfterAction:" + menuMessageBase.AfterAction);
		return result;
	}
}
