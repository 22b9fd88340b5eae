/*
 * Window history handling: normal, or ignored entirely, in-layer or in-group.
 */
namespace Pelsara.Framework.UserInterface {
  public enum HistoryMode {
    Normal,
    IgnoreInLayer,
    Ignore,
    IgnoreInGroup
  }
}
