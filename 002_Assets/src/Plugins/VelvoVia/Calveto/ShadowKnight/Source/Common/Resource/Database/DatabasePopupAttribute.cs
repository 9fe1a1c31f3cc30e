/*
 * Builds a popup's option list from a database's comma-separated text file under
 * Application.dataPath. It finds the requested column in the label row, collects that column from
 * the data rows, sorts the values and passes them to the base Setup, together with display strings
 * when a hierarchy character is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DatabasePopupAttribute : PopupAttribute
{
	internal DatabasePopupAttribute(string databaseName)
	{
		Setup(databaseName, null, null);
	}

	internal DatabasePopupAttribute(string databaseName, string fieldName)
	{
		Setup(databaseName, fieldName, null);
	}

	internal DatabasePopupAttribute(string databaseName, string fieldName, char hierarchyCharactor)
	{
		Setup(databaseName, fieldName, hierarchyCharactor);
	}

	public string DatabaseName { get; private set; }

	protected void Setup(string databaseName, string fieldName, char? hierarchyCharactor)
	{
		DatabaseName = databaseName;
		string[] array;
		string path = string.Format(DatabaseDefinition.PopupResourcePathFormat, databaseName);
		string dataPath = Utility.ChangePathSeparator(Application.dataPath);
		path = Utility.PathCombine(dataPath, path);
		// A null field name falls back to the primary key column.
		fieldName = fieldName ?? DatabaseDefinition.PrimaryKeyColumnName;
		List<List<string>> list = EasyAnalyzeTextUtility.Load(path, ',', DatabaseDefinition.PopupCommentChars[0], true, false);
		// When the file is empty or the column is missing, only DatabaseName is set and no options
		// are given.
		if (list.Count == 0)
		{
			Debug.LogWarning("DatabasePopupAttribute not found database=[" + databaseName + "]");
			return;
		}
		List<string> list2 = list[DatabaseDefinition.PopupLabelLine];
		int num = list2.IndexOf(fieldName);
		if (num < 0)
		{
			Debug.LogWarning("DatabasePopupAttribute not found fieldName=[" + fieldName + "] database=[" + databaseName + "]");
			return;
		}
		List<string> list3 = new List<string>();
		for (int i = DatabaseDefinition.PopupLabelLine + 1; i < list.Count; i++)
		{
			string text = list[i][0];
			// Only rows whose first cell equals DataToken count as data; all other rows are
			// skipped.
			if (DatabaseDefinition.DataToken == text)
			{
				list3.Add(list[i][num]);
			}
		}
		array = list3.ToArray();
		Array.Sort(array);
		// Each value is split on the hierarchy character and rejoined with "/", so '_' turns
		// "Sword_Iron" into "Sword/Iron". The sorted values and these strings are passed together,
		// index-aligned.
		if (hierarchyCharactor.HasValue)
		{
			string[] array2 = new string[array.Length];
			for (int j = 0; j < array.Length; j++)
			{
				string original = array[j].ToString();
				string[] separator = new string[1] { Convert.ToString(hierarchyCharactor.Value) };
				string[] array3 = original.Split(separator, StringSplitOptions.None);
				string value = string.Join("/", array3);
				array2[j] = value;
			}
			Setup(array, array2);
		}
		else
		{
			Setup(array);
		}
	}
}
