/*
 * A selectable strategy reporting its priority and whether it applies now.
 */
namespace Pelsara.MTF.Strategy {
  public interface IStrategy {
    int GetPriority();
    bool IsApplicable();
  }
}
