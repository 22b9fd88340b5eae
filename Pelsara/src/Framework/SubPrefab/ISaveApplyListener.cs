/*
 * Before and after hooks for a save-apply, opted into through ReceiveSaveApplyCallbacks.
 */
namespace Pelsara.Framework.SubPrefab {
  public interface ISaveApplyListener {
    bool ReceiveSaveApplyCallbacks {get;}

    void OnBeforeSaveApply();

    void OnAfterSaveApply();
  }
}
