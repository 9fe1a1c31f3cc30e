/*
 * Extends the value holder to a list of items, each identified by a key field found by reflection.
 * It keeps a dictionary from key string to item that is rebuilt whenever the list changes. Lookups
 * read that dictionary and the live list, and they return either clones or the live items. Every
 * change first takes the list from Value, edits it, and then assigns it back, so OnUpdate fires
 * and the dictionary is rebuilt. Keys are compared as strings through ToString, so the int 5 and
 * the string "5" match.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

internal sealed class VariableListDataHolder<TData> : VariableDataHolder<List<TData>>, IVariableListDataHolder where TData : class
{
	private FieldInfo keyFieldInfo;

	private Dictionary<string, TData> searchTable;

	/// <summary>
	/// The base constructor has already called Reset once while keyFieldInfo was still null, which
	/// left the search table null. The second Reset below, run after the field is known, builds the
	/// table. With a null keyFieldName the table stays null, and every keyed lookup then throws.
	/// </summary>
	internal VariableListDataHolder(string keyFieldName)
	{
		if (keyFieldName != null)
		{
			// Public and non-public instance fields can serve as the key.
			BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo field = typeof(TData).GetField(keyFieldName, bindingAttr);
			if (field == null)
			{
				throw new Exception("not found field name=[" + keyFieldName + "] type=" + typeof(TData));
			}
			this.keyFieldInfo = field;
			base.Reset();
		}
	}

	protected override void OnReset()
	{
		base.OnReset();
		// Keeps the search table in step with each committed change.
		base.OnUpdate += new Action<List<TData>, List<TData>>(delegate(List<TData> value, List<TData> prevValue)
		{
			this.UpdateSearchTable();
		});
	}

	protected override void OnCleared()
	{
		base.OnCleared();
		this.UpdateSearchTable();
	}

	public IList CreateListInstance()
	{
		return base.CreateInstance();
	}

	/// <summary>
	/// The key is the field's value passed through ToString. A field that cannot be read, for
	/// example a null value whose ToString fails, is wrapped in an exception that names the type
	/// and the item.
	/// </summary>
	private static string GetListItemKey(FieldInfo keyFieldInfo, object item)
	{
		if (keyFieldInfo == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"not setup key field. type=",
				typeof(TData),
				" item=[",
				item,
				"]"
			}));
		}
		string result = null;
		try
		{
			object value = keyFieldInfo.GetValue(item);
			result = value.ToString();
		}
		catch (Exception e)
		{
			throw new Exception(string.Concat(new object[]
			{
				"can not get key field. type=",
				typeof(TData),
				" item=[",
				item,
				"] e=",
				e
			}), e);
		}
		return result;
	}

	private string GetListItemKey(object item)
	{
		return VariableListDataHolder<TData>.GetListItemKey(this.keyFieldInfo, item);
	}

	private void UpdateSearchTable()
	{
		this.searchTable = VariableListDataHolder<TData>.MakeSearchTable(base.ReferenceValue, this.keyFieldInfo);
	}

	/// <summary>
	/// Gives null when there is no key field. It throws on the first duplicate key, so every stored
	/// list must have unique keys.
	/// </summary>
	private static Dictionary<string, TData> MakeSearchTable(List<TData> list, FieldInfo keyFieldInfo)
	{
		if (keyFieldInfo == null)
		{
			return null;
		}
		Dictionary<string, TData> dictionary = new Dictionary<string, TData>();
		for (int i = 0; i < list.Count; i++)
		{
			TData tdata = list[i];
			string listItemKey = VariableListDataHolder<TData>.GetListItemKey(keyFieldInfo, tdata);
			if (dictionary.ContainsKey(listItemKey))
			{
				throw new Exception(string.Concat(new object[]
				{
					"exist key=[",
					listItemKey,
					"]. type=",
					typeof(TData),
					" item=[",
					tdata,
					"]"
				}));
			}
			dictionary.Add(listItemKey, tdata);
		}
		return dictionary;
	}

	/// <summary>
	/// A linear scan, used on the working list taken from Value, where the search table does not
	/// apply.
	/// </summary>
	private static TData SearchListItem(List<TData> list, FieldInfo keyFieldInfo, object key)
	{
		string text = key.ToString();
		for (int i = 0; i < list.Count; i++)
		{
			TData tdata = list[i];
			if (VariableListDataHolder<TData>.GetListItemKey(keyFieldInfo, tdata).Equals(text))
			{
				return tdata;
			}
		}
		return default(TData);
	}

	/// <summary>
	/// Looks in the table built from the live list and returns null when the key is absent.
	/// </summary>
	private TData SearchListItem(object key)
	{
		if (this.searchTable == null)
		{
			throw new Exception("not setup search table. type=" + typeof(TData));
		}
		string key2 = key.ToString();
		TData result;
		this.searchTable.TryGetValue(key2, out result);
		return result;
	}

	public int ListItemCount
	{
		get
		{
			return base.ReferenceValue.Count;
		}
	}

	public IList ListValue
	{
		get
		{
			return base.Value;
		}
	}

	public IList ListReferenceValue
	{
		get
		{
			return base.ReferenceValue;
		}
	}

	public bool ContainsListItem(object key)
	{
		return !(this.SearchListItem(key) == null);
	}

	/// <summary>
	/// The result is a clone of the stored item; only DataBasis items are supported, and any other
	/// item type throws.
	/// </summary>
	public bool TryGetListItem(object key, out object result)
	{
		result = null;
		TData tdata = this.SearchListItem(key);
		if (tdata == null)
		{
			return false;
		}
		if (tdata is DataBasis)
		{
			result = ((tdata as DataBasis).Clone() as TData);
		}
		else
		{
			throw new Exception("not supported data type=" + typeof(TData));
		}
		return true;
	}

	public object GetListItem(object key)
	{
		object result;
		if (!this.TryGetListItem(key, out result))
		{
			throw new Exception(string.Concat(new object[]
			{
				"not found list item. key=[",
				key,
				"] type=",
				typeof(TData)
			}));
		}
		return result;
	}

	internal TData GetListItemAtType(object key)
	{
		object listItem = this.GetListItem(key);
		return listItem as TData;
	}

	/// <summary>
	/// Returns the live stored item; changing it raises no OnUpdate and does not rebuild the search
	/// table.
	/// </summary>
	public object ReferenceListItem(object key)
	{
		object obj = this.SearchListItem(key);
		if (obj == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"not found list item. key=[",
				key,
				"] type=",
				typeof(TData)
			}));
		}
		return obj;
	}

	internal TData ReferenceListItemAtType(object key)
	{
		object obj = this.ReferenceListItem(key);
		return obj as TData;
	}

	/// <summary>
	/// A key that is not found does nothing; otherwise one OnUpdate fires.
	/// </summary>
	public void RemoveListItem(object key)
	{
		List<TData> list = base.Value;
		TData tdata = VariableListDataHolder<TData>.SearchListItem(list, this.keyFieldInfo, key);
		if (tdata == null)
		{
			return;
		}
		list.Remove(tdata);
		base.Value = list;
	}

	/// <summary>
	/// Keys that are not found are skipped. All the removals are assigned back in a single step, so
	/// only one OnUpdate fires, and none fires when nothing was removed.
	/// </summary>
	public void RemoveListItems(IList keys)
	{
		if (keys == null)
		{
			return;
		}
		bool flag = false;
		List<TData> list = base.Value;
		Dictionary<string, TData> dictionary = VariableListDataHolder<TData>.MakeSearchTable(list, this.keyFieldInfo);
		for (int i = 0; i < keys.Count; i++)
		{
			object obj = keys[i];
			string key = obj.ToString();
			TData tdata;
			dictionary.TryGetValue(key, out tdata);
			if (tdata != null)
			{
				list.Remove(tdata);
				flag = true;
			}
		}
		if (flag)
		{
			base.Value = list;
		}
	}

	/// <summary>
	/// The item has to exist already. Its data is copied into the element of the working list, so
	/// the element keeps its place in the list, and an equal item returns without any event.
	/// </summary>
	public void ReplaceListItem(object item)
	{
		string listItemKey = this.GetListItemKey(item);
		List<TData> list = base.Value;
		TData item2 = VariableListDataHolder<TData>.SearchListItem(list, this.keyFieldInfo, listItemKey);
		if (item2 == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"not found list item. key=[",
				listItemKey,
				"] type=",
				typeof(TData)
			}));
		}
		if (item2.Equals(item))
		{
			return;
		}
		if (item2 is DataBasis)
		{
			(item2 as DataBasis).CopyFrom(item);
		}
		else
		{
			throw new Exception("not supported data type=" + typeof(TData));
		}
		base.Value = list;
	}

	/// <summary>
	/// With skipCheckSame set, every matched item is copied and counted as a change even when it is
	/// equal. An unknown key throws before anything is assigned back.
	/// </summary>
	public void ReplaceListItems(IList items, bool skipCheckSame)
	{
		if (items == null)
		{
			return;
		}
		List<TData> list = items as List<TData>;
		if (list == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"not match items type. items-type=[",
				items.GetType(),
				"] need-type=",
				typeof(List<TData>)
			}));
		}
		bool flag = false;
		List<TData> list2 = base.Value;
		Dictionary<string, TData> dictionary = VariableListDataHolder<TData>.MakeSearchTable(list2, this.keyFieldInfo);
		using (List<TData>.Enumerator enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				TData item = enumerator.Current;
				string listItemKey = this.GetListItemKey(item);
				TData tdata;
				dictionary.TryGetValue(listItemKey, out tdata);
				if (tdata == null)
				{
					throw new Exception(string.Concat(new object[]
					{
						"not found list item. key=[",
						listItemKey,
						"] type=",
						typeof(TData)
					}));
				}
				if (skipCheckSame || !tdata.Equals(item))
				{
					if (tdata is DataBasis)
					{
						(tdata as DataBasis).CopyFrom(item);
					}
					else
					{
						throw new Exception("not supported data type=" + typeof(TData));
					}
					flag = true;
				}
			}
		}
		if (flag)
		{
			base.Value = list2;
		}
	}

	public void AddListItem(object item)
	{
		string listItemKey = this.GetListItemKey(item);
		List<TData> list = base.Value;
		if (VariableListDataHolder<TData>.SearchListItem(list, this.keyFieldInfo, listItemKey) != null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"already exist list item. key=[",
				listItemKey,
				"] type=",
				typeof(TData)
			}));
		}
		TData tdata = item as TData;
		if (tdata == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"wrong item type. item=[",
				item,
				"] type=",
				typeof(TData)
			}));
		}
		list.Add(tdata);
		base.Value = list;
	}

	/// <summary>
	/// Each key is checked against the stored items only, not against the other items in the same
	/// batch. All the additions are assigned in one step.
	/// </summary>
	public void AddListItems(IList items)
	{
		if (items == null)
		{
			return;
		}
		List<TData> list = items as List<TData>;
		if (list == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"not match items type. items-type=[",
				items.GetType(),
				"] need-type=",
				typeof(List<TData>)
			}));
		}
		bool flag = false;
		List<TData> list2 = base.Value;
		Dictionary<string, TData> dictionary = VariableListDataHolder<TData>.MakeSearchTable(list2, this.keyFieldInfo);
		foreach (TData data in list)
		{
			string listItemKey = this.GetListItemKey(data);
			TData tdata;
			dictionary.TryGetValue(listItemKey, out tdata);
			if (tdata != null)
			{
				throw new Exception(string.Concat(new object[]
				{
					"already exist list item. key=[",
					listItemKey,
					"] type=",
					typeof(TData)
				}));
			}
			TData tdata2 = (TData)((object)data);
			if (tdata2 == null)
			{
				throw new Exception(string.Concat(new object[]
				{
					"wrong item type. item=[",
					data,
					"] type=",
					typeof(TData)
				}));
			}
			list2.Add(tdata2);
			flag = true;
		}
		if (flag)
		{
			base.Value = list2;
		}
	}

	/// <summary>
	/// Index rules follow List.Insert, so an index beyond Count throws.
	/// </summary>
	public void InsertListItem(int index, object item)
	{
		string listItemKey = this.GetListItemKey(item);
		List<TData> list = base.Value;
		if (VariableListDataHolder<TData>.SearchListItem(list, this.keyFieldInfo, listItemKey) != null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"already exist list item. key=[",
				listItemKey,
				"] type=",
				typeof(TData)
			}));
		}
		TData tdata = item as TData;
		if (tdata == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"wrong item type. item=[",
				item,
				"] type=",
				typeof(TData)
			}));
		}
		list.Insert(index, tdata);
		base.Value = list;
	}

	/// <summary>
	/// Replaces the item when its key is already stored and adds it otherwise.
	/// </summary>
	public void UpdateListItem(object item)
	{
		string listItemKey = this.GetListItemKey(item);
		if (this.ContainsListItem(listItemKey))
		{
			this.ReplaceListItem(item);
		}
		else
		{
			this.AddListItem(item);
		}
	}

	/// <summary>
	/// Splits the items by whether their key is already stored, then runs the replacements before
	/// the additions, so up to two OnUpdate events can fire.
	/// </summary>
	public void UpdateListItems(IList items, bool skipCheckSame)
	{
		if (items == null)
		{
			return;
		}
		List<TData> list = items as List<TData>;
		if (list == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"not match items type. items-type=[",
				items.GetType(),
				"] need-type=",
				typeof(List<TData>)
			}));
		}
		List<TData> list2 = base.CreateInstance();
		List<TData> list3 = base.CreateInstance();
		foreach (TData data in list)
		{
			string listItemKey = this.GetListItemKey(data);
			if (this.ContainsListItem(listItemKey))
			{
				list2.Add(data);
			}
			else
			{
				list3.Add(data);
			}
		}
		if (list2.Count > 0)
		{
			this.ReplaceListItems(list2, skipCheckSame);
		}
		if (list3.Count > 0)
		{
			this.AddListItems(list3);
		}
	}
}
