/*
 * Holds one value of type TData, which must be a DataBasis or an IList, and keeps the previous
 * value next to it. Reads through Value hand out clones, and ReferenceValue gives the stored
 * object itself. Assigning Value does nothing when the new value equals the current one. Otherwise
 * it stores a clone, updates the previous value and raises OnUpdate. Reset drops all subscribers,
 * empties the value and forgets the previous value, and then calls the OnReset hook so subclasses
 * can subscribe again. Any other type of TData makes the clone, clear, compare and log helpers
 * throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal class VariableDataHolder <TData> where TData : class, new()
{
	private TData nowValue = new TData();

	private TData prevValue;

	internal TData Value
	{
		get
		{
			// Each read clones, so callers can edit the result without touching the stored value;
			// the edit takes effect only when it is assigned back.
			return VariableDataHolder<TData>.Clone(this.nowValue);
		}
		set
		{
			// A null assignment is turned into a fresh empty instance, so nowValue is never null.
			if (value == null)
			{
				value = this.CreateInstance();
			}
			bool flag = VariableDataHolder<TData>.Equals(this.nowValue, value);
			if (flag)
			{
				return;
			}
			// Before any change prevValue is null, so on the first change it becomes a clone of
			// the incoming value and PrevValue then equals Value. From the second change on it
			// holds the value that was replaced.
			if (this.prevValue != null)
			{
				this.prevValue = this.nowValue;
			}
			else
			{
				this.prevValue = VariableDataHolder<TData>.Clone(value);
			}
			this.nowValue = VariableDataHolder<TData>.Clone(value);
			if (this.OnUpdate != null)
			{
				// Subscribers get clones of both the new value and the previous one.
				this.OnUpdate(this.Value, this.PrevValue);
			}
		}
	}

	internal TData PrevValue
	{
		get
		{
			if (this.prevValue != null)
			{
				return VariableDataHolder<TData>.Clone(this.prevValue);
			}
			// With no previous value recorded, this falls back to a clone of the current value.
			return this.Value;
		}
	}

	internal TData ReferenceValue
	{
		get
		{
			// Returns the live stored object with no clone; changes made through it raise no
			// OnUpdate.
			return this.nowValue;
		}
	}

	internal event Action<TData, TData> OnUpdate;

	internal VariableDataHolder()
	{
		this.Reset();
	}

	internal TData CreateInstance()
	{
		TData result = Activator.CreateInstance<TData>();
		return result;
	}

	internal void Reset()
	{
		// Subscribers are cleared before OnReset runs, so a subclass that subscribes inside
		// OnReset is not added twice over repeated resets.
		this.OnUpdate = null;
		this.Clear();
		this.prevValue = default(TData);
		this.OnReset();
	}

	protected virtual void OnReset()
	{
	}

	internal void Clear()
	{
		// Empties the stored object in place; it raises no OnUpdate and leaves prevValue as it is.
		VariableDataHolder<TData>.Clear(this.nowValue);
		this.OnCleared();
	}

	protected virtual void OnCleared()
	{
	}

	public void DumpLog()
	{
		DumpLog dumpLog = new DumpLog();
		this.DumpLog(dumpLog);
		dumpLog.Flush();
	}

	internal void DumpLog(DumpLog buffer)
	{
		VariableDataHolder<TData>.Log(buffer, this.nowValue);
	}

	/// <summary>
	/// A DataBasis is appended whole; a list is written as a header, the type, the count and one
	/// "[i] = item" line per element, for example "[0] = ..." and "[1] = ...".
	/// </summary>
	private static void Log(DumpLog buffer, TData value)
	{
		if (value is DataBasis)
		{
			buffer.Append(value);
		}
		else if (value is IList)
		{
			buffer.Append("===== START =========================");
			buffer.Append("Type = " + typeof(TData));
			IList list = value as IList;
			buffer.Append("Count = " + list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				object obj = list[i];
				buffer.Append(string.Concat(new object[]
				{
					"[",
					i,
					"] = ",
					obj
				}));
			}
			buffer.Append("====== END ========================");
		}
		else
		{
			throw new Exception("not supported data type=" + typeof(TData));
		}
	}

	private static void Clear(TData value)
	{
		if (value is DataBasis)
		{
			(value as DataBasis).Clear();
		}
		else if (value is IList)
		{
			(value as IList).Clear();
		}
		else
		{
			throw new Exception("not supported data type=" + typeof(TData));
		}
	}

	private static TData Clone(TData value)
	{
		if (value is DataBasis)
		{
			return (value as DataBasis).Clone() as TData;
		}
		if (value is IList)
		{
			return Utility.ListDeepClone(value as IList) as TData;
		}
		throw new Exception("not supported data type=" + typeof(TData));
	}

	/// <summary>
	/// Picks the comparison from the runtime type of left only.
	/// </summary>
	private static bool Equals(TData left, TData right)
	{
		if (left is DataBasis)
		{
			return (left as DataBasis).Equals(right);
		}
		if (left is IList)
		{
			return Utility.ListEquals(left as IList, right as IList);
		}
		throw new Exception("not supported data type=" + typeof(TData));
	}
}
