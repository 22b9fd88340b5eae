/*
 * Editor callback receiving the SubPrefab after it has been shown.
 */
namespace Pelsara.Framework.SubPrefab {
  public interface IOnAfterEditorSubPrefabShown {
    void OnAfterEditorSubPrefabShown(SubPrefab subPrefab);
  }
}
