namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// A generic button showing an icon; the icon is part of its prefab.
    /// </summary>
    public class IconGenericButton : GenericButton
    {
    }
}
