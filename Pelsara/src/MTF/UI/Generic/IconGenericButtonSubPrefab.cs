/*
 * A sub prefab for icon buttons, where subscribing to OnClickEvent first creates the instance.
 */
namespace Pelsara.MTF.UI.Generic
{
    public class IconGenericButtonSubPrefab : GenericButtonSubprefab<IconGenericButton>
    {
    }
}
