/*
 * Base for enum items the player unlocks, whose alert state comes from the lock, the disabled flag
 * and the player's seen-unlocked record. ReportAlertSeen records the item as seen at most once and
 * then raises ShowAlertEvent.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.AlertIcons;

namespace Pelsara.MTF.Unlocking {
    /// <summary>
    /// An enum item the player unlocks. Once unlocked it raises an alert until the player has seen it.
    /// </summary>
    public abstract class UnlockableEnumItem : EnumItem, IUnlockable, IAlertSource {

        public event System.Action<ShowAlertInfo> ShowAlertEvent;

        public abstract string DisplayName { get; }
        public abstract ILoadableTexture GUITexture { get; }
        public abstract bool IsLocked { get; }
        public virtual bool IsDisabled { get { return false; } }

        public virtual bool HasAlert {
            // True only while unlocked, enabled and not yet recorded as seen.
            get { return !IsLocked && !IsDisabled && !PlayerData.Instance.IsSeenUnlocked(this); }
        }

        public virtual void ReportAlertSeen() {
            // Without this early return, a second call would raise the event again.
            if (PlayerData.Instance.IsSeenUnlocked(this))
                return;

            PlayerData.Instance.SetSeenUnlocked(this);
            ShowAlertEvent?.Invoke(new ShowAlertInfo(this, false));
        }
    }
}
