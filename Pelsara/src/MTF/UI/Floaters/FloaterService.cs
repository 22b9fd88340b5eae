using Pelsara.Framework.Services;
using Pelsara.MTF.General;

namespace Pelsara.MTF.UI.Floaters
{
    /// <summary>
    /// The floater service slot of the Services facade: it registers itself on Awake and leaves
    /// the locator on destroy. No script asks it to show a floater.
    /// </summary>
    [ServiceInterface]
    public class FloaterService : AutoRegisterService<FloaterService>
    {
    }
}
