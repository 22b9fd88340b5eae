/*
 * Lets a widget gate its show animation through the CanShow flag.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IWidgetAnimationCondition {

    bool CanShow { get; }
  }
}
