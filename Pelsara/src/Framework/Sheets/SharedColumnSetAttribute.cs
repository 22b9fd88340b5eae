using System;

namespace Pelsara.Framework.Sheets
{
	/// <summary>
	/// Marks an interface whose columns several record types share, so the sheets of those records keep the same
	/// column names.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface)]
	public class SharedColumnSetAttribute : Attribute
	{
	}
}
