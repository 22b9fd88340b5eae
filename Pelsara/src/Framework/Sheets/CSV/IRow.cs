/*
 * Table row contract; IRow<T> retypes Element as T through new.
 */
namespace Pelsara.Framework.Sheets.CSV {
  public interface IRow {
    object Element { get; set; }

    void Update();

    void Delete();

  }

  public interface IRow<T>:IRow {
    new T Element { get; set; }
  }
}
