/*
 * Stores a point in time as whole seconds since the Unix epoch. The subclasses differ only in the
 * UTC offset used when converting to and from DateTime: the machine's current local offset, a
 * settable static server offset, or zero. The DateTime constructor requires a UTC value, subtracts
 * the offset and then converts. ToDateTime converts back and adds the same offset. Equality and
 * ordering compare only the stored seconds, and JSON conversion emits the raw second count.
 */
using System;
using System.Security.Cryptography;

using UnityEngine;

/// <summary>
/// 基準時間取得インターフェース
/// </summary>
[Serializable]
abstract class UnixTime : IJsonConvertible
{
	/// <summary>
	/// Marked NonSerialized, so field-based serialization, including SerializeUtility's field list,
	/// skips it. ConvertToJson is what writes it out.
	/// </summary>
	[NonSerialized]
	private long second;

	protected abstract TimeSpan GetBaseUtcOffset();

	/// <summary>
	/// Leaves second at 0.
	/// </summary>
	protected UnixTime() {
	}

	protected UnixTime(long second) {
		this.second = second;
	}

	protected UnixTime(DateTime dateTime) {
		// Rejects Local and Unspecified kinds, so callers must pass a UTC value such as
		// DateTime.UtcNow.
		if (dateTime.Kind != DateTimeKind.Utc) {
			throw new Exception("not UTC. dateTime=[" + dateTime + "] kind=" + dateTime.Kind);
		}
		// For example, with an offset of +9 hours, 12:00 UTC becomes 03:00 before conversion.
		// ToDateTime later adds the 9 hours back.
		dateTime = dateTime - GetBaseUtcOffset();
		second = Utility.DateTimeToUnixTime(dateTime);
	}

	protected UnixTime(UnixTime src) {
		this.second = src.second;
	}

	public object ConvertToJson() {
		return second;
	}

	public override string ToString() {
		// Formats through ToDateTime, so the text includes the subclass's offset.
		return ToDateTime().ToString("yyyy/MM/dd-HH:mm:ss");
	}

	/// <summary>
	/// Compares seconds only, so a client time and a server time with the same seconds are equal
	/// even though their DateTime views differ.
	/// </summary>
	public override bool Equals(object right) {
		UnixTime o = right as UnixTime;
		if(o == null) {
			return false;
		}
		return (second == o.second);
	}

	public override int GetHashCode() {
		Debug.LogError("UnixTime#GetHashCode not supported");
		return base.GetHashCode();
	}

	internal long ToInt64() {
		return second;
	}

	/// <summary>
	/// Reads the offset again on every call. For the client subclass, a change in the local offset
	/// between construction and conversion shifts the result.
	/// </summary>
	internal DateTime ToDateTime() {
		DateTime dateTime = Utility.UnixTimeToDateTime(second);
		dateTime = dateTime + GetBaseUtcOffset();
		return dateTime;
	}

	public static explicit operator long(UnixTime src) {
		return src.ToInt64();
	}

	public static explicit operator DateTime(UnixTime src) {
		return src.ToDateTime();
	}

	public static bool operator ==(UnixTime left, UnixTime right) {
		// Handles null on either side. A non-null left with a null right falls through to Equals,
		// which returns false.
		if(ReferenceEquals(left, null)) {
			if(ReferenceEquals(right, null)) {
				return true;
			}
			return false;
		}
		return left.Equals(right);
	}

	public static bool operator !=(UnixTime left, UnixTime right) {
		return !(left == right);
	}

	/// <summary>
	/// Orders by the seconds difference, so a null operand throws. For example, 100 against 90
	/// gives 10, so the result is true.
	/// </summary>
	public static bool operator >=(UnixTime left, UnixTime right) {
		long sa = left - right;
		return (sa >= 0);
	}

	public static bool operator <=(UnixTime left, UnixTime right) {
		long sa = left - right;
		return (sa <= 0);
	}

	public static bool operator >(UnixTime left, UnixTime right) {
		return !(left <= right);
	}
	public static bool operator <(UnixTime left, UnixTime right) {
		return !(left >= right);
	}
	public static long operator -(UnixTime left, UnixTime right) {
		return left.second - right.second;
	}
}

/// <summary>
/// 基準時間取得インターフェース
/// </summary>
[Serializable]
sealed class UnixTimeForClient : UnixTime {
	internal UnixTimeForClient() {
	}

	internal UnixTimeForClient(long second)
		: base(second) {
	}

	internal UnixTimeForClient(DateTime dateTime)
		: base(dateTime) {
	}

	internal UnixTimeForClient(UnixTimeForClient src)
		: base(src) {
	}

	/// <summary>
	/// The machine's local offset at the moment of the call.
	/// </summary>
	internal static TimeSpan BaseUtcOffset { get { return DateTimeOffset.Now.Offset; } }

	protected sealed override TimeSpan GetBaseUtcOffset() {
		return BaseUtcOffset;
	}

	/// <summary>
	/// The explicit conversions only wrap the constructors, so the DateTime form still requires a
	/// UTC kind.
	/// </summary>
	public static explicit operator UnixTimeForClient(long src) {
		return new UnixTimeForClient(src);
	}

	public static explicit operator UnixTimeForClient(DateTime src) {
		return new UnixTimeForClient(src);
	}
}

/// <summary>
/// 基準時間取得インターフェース
/// </summary>
[Serializable]
sealed class UnixTimeForServer : UnixTime {
	internal UnixTimeForServer() {
	}

	internal UnixTimeForServer(long second)
		: base(second) {
	}

	internal UnixTimeForServer(DateTime dateTime)
		: base(dateTime) {
	}

	internal UnixTimeForServer(UnixTimeForServer src)
		: base(src) {
	}

	/// <summary>
	/// Shared by every server time and zero until set. Changing it changes ToDateTime and ToString
	/// for existing values too.
	/// </summary>
	internal static TimeSpan BaseUtcOffset { get; set; }

	protected sealed override TimeSpan GetBaseUtcOffset() {
		return BaseUtcOffset;
	}

	public static explicit operator UnixTimeForServer(long src) {
		return new UnixTimeForServer(src);
	}

	public static explicit operator UnixTimeForServer(DateTime src) {
		return new UnixTimeForServer(src);
	}
}

/// <summary>
/// 基準時間取得インターフェース
/// </summary>
[Serializable]
sealed class UnixTimeForUtc : UnixTime {
	internal UnixTimeForUtc() {
	}

	internal UnixTimeForUtc(long second)
		: base(second) {
	}

	internal UnixTimeForUtc(DateTime dateTime)
		: base(dateTime) {
	}

	internal UnixTimeForUtc(UnixTimeForUtc src)
		: base(src) {
	}

	protected sealed override TimeSpan GetBaseUtcOffset() {
		// A zero offset makes DateTime conversion plain UTC.
		return TimeSpan.Zero;
	}

	public static explicit operator UnixTimeForUtc(long src) {
		return new UnixTimeForUtc(src);
	}

	public static explicit operator UnixTimeForUtc(DateTime src) {
		return new UnixTimeForUtc(src);
	}
}
