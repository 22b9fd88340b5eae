/*
 * Shows the active pet without its costume when the costume asks for that in a window, and shows
 * the real pet again later. A static flag links the two calls, so a restore does something only
 * after an override took place.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Player;

namespace Pelsara.MTF.Items.Costumes
{
    /// <summary>
    /// Some outfits come off in some windows (bed, toilet): the active pet is shown without its
    /// outfit there, while it keeps wearing it.
    /// </summary>
    public static class CostumeOverrideInWindow
    {
        /// <summary>
        /// It has the active pet's ID but always reports CostumeItem.None. The visual therefore
        /// draws the pet undressed while ActiveTamagotchi keeps its costume.
        /// </summary>
        private class Undressed : ITamagotchiWithCostume
        {
            public TamagotchiID TamagotchiID { get; set; }
            public CostumeItem CostumeItem { get { return CostumeItem.None; } }
        }

        private static bool isOverridden;

        public static void OverrideCostumeIfAvailable(WindowID windowID)
        {
            CostumeItem costumeItem = ActiveTamagotchi.Instance.CostumeItem;
            if (costumeItem == null || costumeItem == CostumeItem.None || !costumeItem.GetOverrideForWindow(windowID))
            {
                return;
            }

            isOverridden = true;
            ActiveTamagotchiVisual.Instance.Show(new Undressed { TamagotchiID = ActiveTamagotchi.Instance.TamagotchiID });
        }

        public static void RestoreCostumeOverride()
        {
            if (!isOverridden)
            {
                return;
            }

            isOverridden = false;
            ActiveTamagotchiVisual.Instance.Show(ActiveTamagotchi.Instance);
        }
    }
}
