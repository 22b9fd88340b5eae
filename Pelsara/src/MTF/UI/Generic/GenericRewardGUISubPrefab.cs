/*
 * Lets a GenericRewardGUI be placed as a sub prefab; it adds no members.
 */
using Pelsara.Framework.SubPrefab;

namespace Pelsara.MTF.UI.Generic
{
    public class GenericRewardGUISubPrefab : SubPrefab<GenericRewardGUI>
    {
    }
}
