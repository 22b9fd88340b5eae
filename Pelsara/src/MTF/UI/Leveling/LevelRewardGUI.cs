/*
 * Fills one reward entry from an ILevelUnlockable: its GUI texture, loaded at once, becomes the
 * icon and its display name becomes the label.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.Unlocking;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Leveling
{
    /// <summary>
    /// One thing a level unlocks: its picture and name.
    /// </summary>
    public class LevelRewardGUI : MonoBehaviour, IItemGUI<ILevelUnlockable>
    {
        [SerializeField]
        private RawImage iconRawImage = null;
        [SerializeField]
        private StyledText nameText = null;

        public void Initialize(ILevelUnlockable unlockable)
        {
            // Loaded before the Texture is read on the next line.
            unlockable.GUITexture.LoadInstantly();
            iconRawImage.texture = unlockable.GUITexture.Texture;
            nameText.Text = unlockable.DisplayName;
        }
    }
}
