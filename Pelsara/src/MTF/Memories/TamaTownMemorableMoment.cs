/*
 * Memorable moment that plays in the town at a placed town item, with the main tamagotchi and
 * optional friends. CanBeActiveNow decides whether the moment can be active. Activate, Reserve and
 * Deactivate set its runtime state. Show spawns the sequence and the new-moment particle and
 * activates the environment button. Clicking the button leads to PreTrigger, which swaps in the
 * click particle, and then Trigger, which ends the glow. A reserved moment becomes active there
 * and its hidden tamagotchis poof in. Hide tears the sequence down and shows the town item again.
 * All runtime fields are non-serialized.
 */
using System.Collections.Generic;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Environments.Buttons;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Player;
using Pelsara.MTF.Tools;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.Memories {
    public class TamaTownMemorableMoment : MemorableMoment {
        /// <summary>
        /// Reserved keeps the moment for the active tamagotchi: Show hides the tamagotchis, and
        /// Trigger makes the moment Active and reveals them.
        /// </summary>
        public enum ActiveStateType {
            Inactive,
            ReservedForActiveTamagotchi,
            Active
        }

        [SerializeField]
        protected List<TamagotchiID> friendIDs = default;
        [SerializeField]
        private TownItem townItem = default;
        [SerializeField]
        private GameObject sequencePrefab = default;

        [System.NonSerialized]
        private List<TamagotchiID> involvedTamagotchiIDs;
        [System.NonSerialized]
        private MemorableMomentSequenceController sequenceController;

        /// <summary>
        /// The new-moment particle, spawned only for an incomplete moment. PreTrigger or
        /// DisableEnvironmentButton despawns it.
        /// </summary>
        [System.NonSerialized]
        private GameObject spawnedParticlePrefab = default;
        [System.NonSerialized]
        private GameObject spawnedClickParticlePrefab = default;

        /// <summary>
        /// Guards Show and Hide, so repeated calls to either do nothing.
        /// </summary>
        [System.NonSerialized]
        private bool isShowing;

        [System.NonSerialized]
        private ActiveStateType activeState = ActiveStateType.Inactive;
        private ActiveStateType ActiveState {
            get { return activeState; }
            set { activeState = value; }
        }

        public List<TamagotchiID> FriendIDs => friendIDs;
        public bool HasFriends => friendIDs.Count > 0;
        public TownItem TownItem => townItem;
        public override ILoadableTexture IncompleteTexture => townItem.GUITexture;
        public override string NotDiscoveredDescription => LocalizationKeys.EvolutionTreePlaceItemToGetMoment.FormatLocalized(townItem.DisplayName);
        /// <summary>
        /// Built on first use with the main tamagotchi first, then the friends, and cached
        /// afterwards.
        /// </summary>
        public List<TamagotchiID> InvolvedTamagotchiIDs {
            get {
                if (involvedTamagotchiIDs == null) {
                    involvedTamagotchiIDs = new List<TamagotchiID>();
                    involvedTamagotchiIDs.Add(tamagotchiID);
                    involvedTamagotchiIDs.AddRange(friendIDs);
                }
                return involvedTamagotchiIDs;
            }
        }

        public bool IsActive => activeState == ActiveStateType.Active;
        private bool IsReserved => activeState == ActiveStateType.ReservedForActiveTamagotchi;
        public bool IsActiveOrReserved => activeState == ActiveStateType.Active || activeState == ActiveStateType.ReservedForActiveTamagotchi;

        public bool IsTamagotchiInvolved(TamagotchiID tamagotchiID) {
            return InvolvedTamagotchiIDs.Contains(tamagotchiID);
        }

        public EnvironmentButton EnvironmentButton => memorableMomentLocationID.Location.EnvironmentButton;

        /// <summary>
        /// False if moments are disabled, the town item is not placed, or the item carries a
        /// different moment. An active or reserved moment passes at once.
        /// </summary>
        public bool CanBeActiveNow {
            get {
                if (DevelopmentSettings.DisableAllMemorableMoments) return false;
                if (!PlayerData.TownItemPlacement.HasPlacedItem(townItem)) return false;
                if (townItem.CurrentMemorableMoment != null && townItem.CurrentMemorableMoment != this) return false;
                if (IsActiveOrReserved) return true;

                // Each involved tamagotchi is checked. It fails if it is the active one and the
                // moment is complete, or if it is locked or holding a gift. It also fails if it is
                // a non-active tamagotchi tied to another moment. Example: friend B is not active
                // and belongs to another moment, so the result is false. If B were the active
                // tamagotchi, that other moment would not block.
                foreach (var involvedTamaID in InvolvedTamagotchiIDs) {
                    bool isActiveTamagotchi = involvedTamaID == Singleton<ActiveTamagotchi>.Instance.TamagotchiID;
                    if (isActiveTamagotchi && IsComplete) return false;
                    if (involvedTamaID.IsLocked || involvedTamaID.IsHoldingGift) return false;
                    var tama = involvedTamaID.TamaTownMemorableMoment;
                    if (tama == null) continue;
                    if (tama == this) continue;
                    if (!isActiveTamagotchi) return false;
                }

                return true;
            }
        }

        public bool AreFriendsUnlocked() {
            foreach (var involvedTamaID in InvolvedTamagotchiIDs) {
                if (involvedTamaID.IsLocked) return false;
            }
            return true;
        }

        public void Activate() {
            ActiveState = ActiveStateType.Active;
        }

        public void Deactivate() {
            ActiveState = ActiveStateType.Inactive;
        }

        public void Reserve() {
            ActiveState = ActiveStateType.ReservedForActiveTamagotchi;
        }

        /// <summary>
        /// The particle is spawned before the twice-setup check, so it appears even when the
        /// sequence already exists.
        /// </summary>
        private void SetupSequence() {
            if (!IsComplete) {
                SpawnNewMomentParticle();
            }

            if (sequenceController != null) {
                Debug.LogError("Sequence for moment " + name + " is being set up twice!");
                return;
            }

            GameObject spawnedSequence = Instantiate(sequencePrefab);
            sequenceController = spawnedSequence.GetComponent<MemorableMomentSequenceController>();
            if (sequenceController == null) {
                Debug.LogErrorFormat(sequencePrefab, "Missing {0} component on the sequence prefab", nameof(MemorableMomentSequenceController));
            }

            // The town item's scene instance is passed so the sequence can hide it and take its
            // pose.
            var townItemGO = townItem.TownLocationID.TownItemVisual.TownItemInstance;
            sequenceController.Setup(new MemorableMomentSequenceController.SetupData(this, townItemGO));
            sequenceController.Play();
        }

        public void Show(System.Action<MemorableMoment> callback) {
            if (isShowing) {
                return;
            }

            isShowing = true;

            if (!IsComplete) {
                // The analytics event is sent only for a moment not yet completed.
                SendShowNewMomentEvent();
            }

            SetupSequence();

            // Hiding must follow SetupSequence, because it works on the sequence controller
            // created there.
            if (IsReserved) {
                HideTamasToPoofAppear();
            }

            // The button callback hands this moment to the caller's callback.
            EnvironmentButton.Activate(this, () => callback(this));
        }

        private void SendShowNewMomentEvent() {
            var locationName = TownItem.Name;
            ShowMomentEvent.Send(Name, locationName, TamagotchiID.Name, order);
        }

        public void Hide() {
            if (!isShowing) {
                return;
            }

            isShowing = false;

            HideSequence();
        }

        private void SpawnNewMomentParticle() {
            SpawnParticlePrefab(ref spawnedParticlePrefab, Services.TamatownMemorableMomentService.NewMomentParticlePrefab);
        }

        /// <summary>
        /// The particle goes under the location's custom transform if one is set. Otherwise it goes
        /// under the button, moved down by the y of its ColliderExtents.
        /// </summary>
        private void SpawnParticlePrefab(ref GameObject instance, GameObject particlePrefab) {
            if (memorableMomentLocationID.Location.HasCustomParticleTransform()) {
                instance = SimplePool.Spawn(particlePrefab, memorableMomentLocationID.Location.CustomParticleTransform);
            }
            else {
                instance = SimplePool.Spawn(particlePrefab, EnvironmentButton.transform);
                instance.transform.localPosition = Vector3.down * EnvironmentButton.ColliderExtents.y;
            }
        }

        private void HideSequence() {
            // The button and its particle are cleared first, even when the sequence is already
            // gone.
            DisableEnvironmentButton();

            if (sequenceController == null) {
                Debug.LogError("Sequence for moment " + name + " is being hidden twice!");
                return;
            }

            var townItemGO = townItem.TownLocationID.TownItemVisual.TownItemInstance;
            // Shows the town item again, which the sequence controller hid during Setup.
            townItemGO.SetActive(true);

            sequenceController.ClearAndDestroy();
            sequenceController = null;
        }

        /// <summary>
        /// Runs only while the new-moment particle exists. The click particle takes its local
        /// position, and then the new-moment particle is despawned.
        /// </summary>
        public void PreTrigger() {
            if (spawnedParticlePrefab != null) {
                SpawnParticlePrefab(ref spawnedClickParticlePrefab, Services.TamatownMemorableMomentService.MomentClickParticlePrefab);
                spawnedClickParticlePrefab.transform.localPosition = spawnedParticlePrefab.transform.localPosition;
                SimplePool.Despawn(spawnedParticlePrefab);
                spawnedParticlePrefab = null;
            }
        }

        public void Trigger() {
            if (spawnedClickParticlePrefab != null) {
                SimplePool.Despawn(spawnedClickParticlePrefab);
                spawnedClickParticlePrefab = null;
            }
            DisableEnvironmentButton();
            sequenceController.OnMomentTriggered();

            // A reserved moment turns Active here, so IsReserved is false from now on and the poof
            // happens only once.
            if (IsReserved) {
                Activate();
                PoofAppearTamas();
            }
        }

        private void DisableEnvironmentButton() {
            // Only an active button is deactivated. The new-moment particle is despawned together
            // with it.
            if (EnvironmentButton != null && EnvironmentButton.IsActive) {
                if (spawnedParticlePrefab != null) {
                    SimplePool.Despawn(spawnedParticlePrefab);
                    spawnedParticlePrefab = null;
                }
                EnvironmentButton.Deactivate(this);
            }
        }

        private void HideTamasToPoofAppear() {
            sequenceController.HideTamasToPoofAppear();
        }

        private void PoofAppearTamas() {
            sequenceController.PoofAppearTamas();
        }

        /// <summary>
        /// Logs an editor error for each missing town item or sequence prefab reference.
        /// </summary>
        public override void OnValidate() {
            base.OnValidate();

            if (townItem == null) Debug.LogError("No town item set for tama town memorable moment", this);
            if (sequencePrefab == null) Debug.LogError("SequencePrefab not set for tama town memorable moment", this);
        }
    }
}
