/*
 * Requests a set of master data tables by name and decrypts the returned table bodies before the
 * rest of the game reads them. The constructor stores the name list, and OnSendContent adds it to
 * the request url. Once the response has been parsed into MessageRecieveData,
 * OnNetworkFinishedContent replaces each encrypted value with its decrypted text. The versions map
 * passes through unchanged.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageMasterGetMasters : Message
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/master/get_masters";

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		/// <summary>
		/// Keyed by master name. Values arrive encrypted and hold decrypted text only after
		/// OnNetworkFinishedContent succeeds.
		/// </summary>
		internal Dictionary<string, string> masters = new Dictionary<string, string>();

		internal Dictionary<string, int> versions = new Dictionary<string, int>();
	}

	List<string> masters;

	internal MessageMasterGetMasters(List<string> masters, Message.FinishedCallback onFinished)
	: base(onFinished)
	{
		this.masters = masters;
	}

	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data)
	{
		if (this.masters != null)
		{
			// A null list adds no parameter at all. For example, the list "item","unit" appends
			// "&masters=item,unit".
			string p = System.String.Join(",", this.masters.ToArray());
			url += string.Format("&masters={0}", p);
		}

		return true;
	}

	protected override bool OnNetworkFinishedContent
	(
		ref bool success,
		ref MessageResultCode resultCode,
		System.Collections.IDictionary data
	)
	{
		if (success == true)
		{
			string serverDate = MessageVersionValue.LastServerDate;

			MessageMasterGetMasters.MessageRecieveData recieveData
			= this.recieveData as MessageMasterGetMasters.MessageRecieveData;

			// Results go into a new map, so a failure midway leaves recieveData.masters fully
			// encrypted rather than half decrypted.
			Dictionary<string, string> newMasters = new Dictionary<string, string>();

			Dictionary<string, string>.Enumerator enumerator
			= recieveData.masters.GetEnumerator();

			while (enumerator.MoveNext() == true)
			{
				Dictionary<string, string>.Enumerator e = enumerator;
				string key = e.Current.Key;
				string value = e.Current.Value;

				try
				{
					value = EncryptUtility.DecryptAES(value, serverDate);
				}
				catch (System.Exception e2)
				{
					Debug.LogError
					(
						string.Format
						(
							"MessageMasterGetMasters decode fail masterName=[{0}] e={1}",
							key,
							e2
						)
					);
					Debug.LogError
					(
						string.Format
						(
							"MessageMasterGetMasters decode fail masterData=[{0}]",
							value
						)
					);

					// A single decrypt failure fails the whole message with WrongJson and stops at
					// once.
					success = false;
					resultCode = MessageResultCode.WrongJson;
					return false;
				}

				newMasters.Add(key, value);
			}

			recieveData.masters = newMasters;
			this.recieveData = recieveData;
		}

		return true;
	}
}
