/*
 * Wraps one row's element object as an IRow; the constructor stores it and Element lets callers
 * read or replace it.
 */
using System;

namespace Pelsara.Framework.Sheets.CSV.Impl
{
	public class CSVRow : IRow
	{
		public CSVRow(object element)
		{
			Element = element;
		}

		public object Element { get; set; }

		#region IRow implementation

		public void Update()
		{
			throw new NotImplementedException();
		}

		public void Delete()
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
