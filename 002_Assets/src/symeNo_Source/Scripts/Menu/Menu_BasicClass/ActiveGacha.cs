/*
 * Describes an available gacha by id, with server start and end times that AfterSetup turns into
 * nullable DateTime values for local use.
 */
using System;
using UnityEngine;

[Serializable]
internal class ActiveGacha : DataBasis
{
	internal int id;

	[NonSerialized]
	internal DateTime? startAt;

	[NonSerialized]
	internal DateTime? endAt;

	internal UnixTimeForServer start_at = new UnixTimeForServer();

	internal UnixTimeForServer end_at = new UnixTimeForServer();

	private ActiveGacha()
	{
	}

	public override void AfterSetup()
	{
		// A null server time leaves the matching DateTime at null instead of throwing.
		if (this.start_at != null)
		{
			this.startAt = new DateTime?(this.start_at.ToDateTime());
		}
		if (this.end_at != null)
		{
			this.endAt = new DateTime?(this.end_at.ToDateTime());
		}
	}
}
