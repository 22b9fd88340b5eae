/*
 * Lets a window add the resources it needs to a shared load batch.
 */
using Pelsara.Framework.ResourceAssets.Loading;

namespace Pelsara.MTF.UI.WindowManager {
    public interface IOnWindowGetLoadables {
        void OnGetLoadables(LoadBatch loadBatch);
    }
}
