/*
 * Writable observable int with bool-returning Set, Add, Subtract and a read-only view.
 */
namespace Pelsara.MTF.Tools.Observables {

  public interface IObservableInt:IObservableReadOnlyInt {
    bool Set (int newValue);
    bool Add (int amount);
    bool Subtract (int amount);
    IObservableReadOnlyInt AsReadOnly ();
  }
}
