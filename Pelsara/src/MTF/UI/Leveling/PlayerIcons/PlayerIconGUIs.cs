/*
 * Keeps the friends' icons in a dictionary keyed by user and can start every icon's pop-in
 * animation at once.
 */
using System.Collections.Generic;
using Pelsara.Framework.Social.Facebook;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.Leveling.PlayerIcons
{
    /// <summary>
    /// The friends' icons, found by user.
    /// </summary>
    public class PlayerIconGUIs : ItemDictionaryGUI<FacebookUser, PlayerIconGUI>
    {
        /// <summary>
        /// Gives public access to the base dictionary under the same name.
        /// </summary>
        public new Dictionary<FacebookUser, PlayerIconGUI> Items
        {
            get { return base.Items; }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public void AnimateIn()
        {
            // Each icon starts its own tween, so all icons pop in together.
            foreach (PlayerIconGUI playerIconGUI in Items.Values)
            {
                playerIconGUI.AnimateIn();
            }
        }
    }
}
