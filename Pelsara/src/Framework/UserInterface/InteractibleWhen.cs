/*
 * When input is accepted: while focussed, while shown, or always.
 */
namespace Pelsara.Framework.UserInterface {
  public enum InteractibleWhen {
    Focussed,
    Shown,
    Always
  }
}
