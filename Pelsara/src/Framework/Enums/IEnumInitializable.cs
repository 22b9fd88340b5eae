namespace Pelsara.Framework.Enums {

  /// <summary>
  /// Initializable object from a runtime enum
  /// </summary>
  public interface IEnumInitializable {
    /// <summary>
    /// Takes no arguments, so the implementer must already hold the data it needs.
    /// </summary>
    void OnInitialize();
  }
}
