using System;
using System.Globalization;
using UnityEngine;

namespace Pelsara.Framework.Sheets
{
	/// <summary>
	/// A date Unity can serialize, kept as UTC ticks. Sheet cells are read in the invariant culture ("2018-12-24",
	/// "12/24/2018 18:00") as UTC; an empty cell gives the default value.
	/// </summary>
	[Serializable]
	public struct DateTimeUnity
	{
		[SerializeField]
		private long ticks;

		public DateTimeUnity(string text)
		{
			ticks = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal).Ticks;
		}

		public static implicit operator DateTime(DateTimeUnity date)
		{
			return new DateTime(date.ticks, DateTimeKind.Utc);
		}
	}
}
