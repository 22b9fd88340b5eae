/*
 * Editor callback receiving the SubPrefab just before it is hidden.
 */
namespace Pelsara.Framework.SubPrefab {
  public interface IOnBeforeEditorSubPrefabHide {
    void OnBeforeEditorSubPrefabHide(SubPrefab subPrefab);
  }
}
