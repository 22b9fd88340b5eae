/*
 * Outcome of a restore purchases request, including nothing or already restored.
 */
namespace Pelsara.MTF.Store
{
  public enum RestorePurchasesResult {
    Failed,
    NothingToRestore,
    RestoredPurchases,
    AlreadyRestoredPurchases
  }
}
