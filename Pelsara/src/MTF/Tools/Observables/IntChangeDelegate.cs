/*
 * Int change callback receiving the previous value, new value and change amount.
 */
namespace Pelsara.MTF.Tools.Observables {
  public delegate void IntChangeDelegate(int previousValue, int newValue, int change);
}
