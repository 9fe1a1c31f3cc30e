/*
 * Root of the owned-inventory model: each record has an id and an owned category, and subclasses
 * override virtual properties to expose item data, counts, levels and prices, while the base
 * versions return neutral values or throw. Count combines RemovedAt, UseLimitAt and DirectCount so
 * that removed or expired entries read as zero. Static helpers search lists of owned records by id
 * or predicate, logging errors instead of throwing on null lists or missing ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[global::System.Serializable]
internal abstract class OwnedData : DataBasis
{
	internal static readonly string KEY_NAME = "id";

	internal readonly int id;
	/// <summary>
	/// Set only by constructors and excluded from serialization, so each subclass's parameterless
	/// constructor has to supply it.
	/// </summary>
	[NonSerialized]
	internal readonly OwnedCategory ownedCategory;


	protected OwnedData(OwnedCategory ownedCategory)
	{
		this.ownedCategory = ownedCategory;
	}
	protected OwnedData(int ownedId, OwnedCategory ownedCategory)
		: this(ownedCategory)
	{
		id = ownedId;
	}

	internal OwnedCategory OwnedCategory
	{
		get { return ownedCategory; }
	}

	internal virtual bool IsDeliverable
	{
		get { return false; }
	}

	internal virtual ItemCategory ItemCategory
	{
		// Categories without item data throw here; OwnedDeliverableData overrides this.
		get { throw new Exception("not supported get ItemCategory. ownedCategory=" + ownedCategory); }
	}

	internal virtual ItemData ItemData
	{
		get { throw new Exception("not supported get ItemData. ownedCategory=" + ownedCategory); }
	}

	internal virtual bool IsStackable
	{
		get { return false; }
	}

	internal int Count
	{
		get
		{
			// Removed or expired entries count as zero even when the stored count is positive.
			if (!IsCanUsed)
			{
				return 0;
			}
			return DirectCount;
		}
		set
		{
			throw new Exception("not supported set Count. ownedCategory=" + ownedCategory);
		}
	}
	protected virtual int DirectCount
	{
		get { return 1; }
	}

	protected virtual UnixTimeForServer RemovedAt
	{
		get { return null; }
	}

	internal bool IsDeleted
	{
		get
		{
			// Unlike Count, this ignores UseLimitAt: an expired but unremoved item with count 3 is
			// not deleted, yet its Count returns 0.
			return RemovedAt != null || DirectCount <= 0;
		}
	}

	protected virtual UnixTimeForServer UseLimitAt
	{
		get { return null; }
	}

	bool IsCanUsed
	{
		get
		{
			if (RemovedAt != null)
			{
				return false;
			}
			UnixTimeForServer useLimitAt = UseLimitAt;
			if (useLimitAt != null)
			{
				UnixTimeForServer nowTime = new UnixTimeForServer(GameManager.ServerTime);
				// Expiry is inclusive: a limit equal to the current server time already blocks
				// use.
				if (useLimitAt <= nowTime)
				{
					return false;
				}
			}
			return true;
		}
	}

	internal virtual string Name
	{
		get { return string.Empty; }
		set
		{
			throw new Exception("not supported set Name. ownedCategory=" + ownedCategory);
		}
	}

	internal virtual int Level
	{
		get { return 0; }
		set
		{
			throw new Exception("not supported set Level. ownedCategory=" + ownedCategory);
		}
	}

	internal virtual int MaxLevel
	{
		get { return 0; }
		set
		{
			throw new Exception("not supported set MaxLevel. ownedCategory=" + ownedCategory);
		}
	}

	internal virtual int Exp
	{
		get { return 0; }
		set
		{
			throw new Exception("not supported set Exp. ownedCategory=" + ownedCategory);
		}
	}

	internal virtual int SellPrice
	{
		get { return -1; }
		set
		{
			throw new Exception("not supported set SellPrice. ownedCategory=" + ownedCategory);
		}
	}

	internal virtual int ReinforceExp(ItemData baseItemData)
	{
		return 0;
	}

	internal static T SearchOwnedData<T>(List<T> datas, Predicate<T> match)
		where T : OwnedData
	{
		if (datas == null)
		{
			// A null list is logged and treated as not found rather than throwing.
			Debug.LogError("SearchOwnedData nothing datas. type=" + typeof(T));
			return null;
		}
		T find = datas.Find(match);
		return find;
	}

	internal static T SearchOwnedData<T>(int ownedId, List<T> datas)
		where T : OwnedData
	{
		// The invalid id returns null without logging, unlike an unknown id below.
		if (ownedId == GlobalDefinition.INVALID_VALUE)
		{
			return null;
		}

		T find = SearchOwnedData<T>(datas, (data) => { return data.id == ownedId; });
		if (find == null)
		{
			Debug.LogError("SearchOwnedData not found ownedId=" + ownedId + " type=" + typeof(T));
		}
		return find;
	}

	internal static List<T> SearchOwnedList<T>(List<T> datas, Func<T, bool> match)
		where T : OwnedData
	{
		if (datas == null)
		{
			Debug.LogError("SearchOwnedList nothing datas. type=" + typeof(T));
			return new List<T>();
		}
		List<T> result = datas.Where(match).ToList();
		return result;
	}
	internal static List<T> SearchOwnedList<T>(IList datas, Func<T, bool> match)
		where T : OwnedData
	{
		// Elements that are not of type T are dropped before matching.
		return SearchOwnedList<T>(datas.OfType<T>().ToList(), match);
	}

	internal static int GetMaxStackCount()
	{
		return Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;
	}
}
