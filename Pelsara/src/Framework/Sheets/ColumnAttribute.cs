using System;

namespace Pelsara.Framework.Sheets
{
	/// <summary>
	/// Binds a field to the sheet column of this name. An empty cell of a primary-key column repeats the previous row's
	/// key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ColumnAttribute : Attribute
	{
		public string Name { get; set; }
		public bool IsPrimaryKey { get; set; }
	}
}
