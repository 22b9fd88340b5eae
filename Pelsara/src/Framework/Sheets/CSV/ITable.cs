using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Pelsara.Framework.Sheets.CSV {
  public interface ITable {

    /// <summary>
    /// Gets all rows.
    /// </summary>
    IList<IRow> GetAllRows();
  }

  /// <summary>
  /// GetAllRows is redeclared with new. Implement both so that either view returns the same rows.
  /// </summary>
  public interface ITable<T>:ITable {

    /// <summary>
    /// Gets all rows.
    /// </summary>
    new IList<IRow<T>> GetAllRows();
  }
}
