/*
 * Hooks called on a listener before and after a restore.
 */
namespace Pelsara.MTF {
  public interface IRestoreListener {
		void OnBeforeRestore();
		void OnAfterRestore();
	}
}
