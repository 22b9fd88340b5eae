using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Pelsara.Framework.Sheets
{
	/// <summary>
	/// A worksheet imported into an asset, one record per row. Rows that share the value of the record's primary-key
	/// column (<see cref="ColumnAttribute.IsPrimaryKey"/>) form one group; subclasses name the spreadsheet and offer
	/// the lookup.
	/// </summary>
	public abstract class Sheet<TRecord> : ScriptableObject
	{
		[SerializeField]
		protected List<TRecord> records = new List<TRecord>();

		[NonSerialized]
		private Dictionary<object, TRecord[]> keyToRecords;

		public abstract string DocumentUrl { get; }
		public abstract string WorksheetName { get; }
		public abstract bool IsTransposed { get; }

		public int Count { get { return records.Count; } }

		/// <summary>
		/// The record of the row, counted from 0; a single-record sheet reads its values from row 0.
		/// </summary>
		public TRecord this[int index] { get { return records[index]; } }

		/// <summary>
		/// The records whose primary key equals the key, in sheet order; empty for an unknown key. Rows without a key
		/// are left out.
		/// </summary>
		protected TRecord[] FindRecords(object key)
		{
			if (keyToRecords == null)
			{
				FieldInfo keyField = typeof(TRecord).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.First(f => f.GetCustomAttribute<ColumnAttribute>()?.IsPrimaryKey == true);
				keyToRecords = records.Where(r => keyField.GetValue(r) != null).GroupBy(r => keyField.GetValue(r))
					.ToDictionary(g => g.Key, g => g.ToArray());
			}

			TRecord[] found;
			return key != null && keyToRecords.TryGetValue(key, out found) ? found : new TRecord[0];
		}
	}
}
