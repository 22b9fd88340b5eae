/*
 * Callback invoked on a component once the store has been initialized.
 */
using UnityEngine;

namespace Pelsara.MTF.Store
{
	public interface IOnStoreInitialized {
    void OnStoreInitialized();
  }
}
