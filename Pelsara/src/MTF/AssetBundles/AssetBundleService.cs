using Pelsara.Framework.Services;
using Pelsara.MTF.General;

namespace Pelsara.MTF.AssetBundles
{
    /// <summary>
    /// Gate for content kept in asset bundles. This build ships every asset in the data loaded at
    /// start, so there is nothing to download and the service is ready once it is registered;
    /// services depending on it may go on at once.
    /// </summary>
    [ServiceInterface]
    public class AssetBundleService : AutoRegisterService<AssetBundleService>
    {
    }
}
