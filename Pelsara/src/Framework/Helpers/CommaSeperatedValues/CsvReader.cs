using System.Collections.Generic;
using System.Text;

namespace Pelsara.Framework.Helpers.CommaSeperatedValues {
  /// <summary>
  /// Reads comma separated text into rows of cells. A cell in double quotes may hold commas and line breaks, and ""
  /// inside it stands for one quote. Rows end at \n, \r\n or \r; blank lines give no row.
  /// </summary>
  public static class CsvReader {
    public static void Parse(string text, List<List<string>> grid) {
      var row = new List<string>();
      var cell = new StringBuilder();
      bool inQuotes = false;
      for (int i = 0; i < text.Length; i++) {
        char c = text[i];
        if (inQuotes) {
          if (GetCharType(c) != CharType.Encapsulation)
            cell.Append(c);
          else if (i + 1 < text.Length && text[i + 1] == c)
            cell.Append(text[++i]);
          else
            inQuotes = false;
          continue;
        }
        switch (GetCharType(c)) {
          case CharType.Encapsulation:
            inQuotes = true;
            break;
          case CharType.Seperator:
            row.Add(cell.ToString());
            cell.Length = 0;
            break;
          default:
            if (c == '\r' || c == '\n') {
              if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                i++;
              EndRow(grid, ref row, cell);
            } else {
              cell.Append(c);
            }
            break;
        }
      }
      EndRow(grid, ref row, cell);
    }

    private static CharType GetCharType(char c) {
      return c == ',' ? CharType.Seperator : c == '"' ? CharType.Encapsulation : CharType.Normal;
    }

    private static void EndRow(List<List<string>> grid, ref List<string> row, StringBuilder cell) {
      if (row.Count == 0 && cell.Length == 0)
        return;
      row.Add(cell.ToString());
      cell.Length = 0;
      grid.Add(row);
      row = new List<string>();
    }
  }
}
