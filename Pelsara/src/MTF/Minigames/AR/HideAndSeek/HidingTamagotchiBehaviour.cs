/*
 * A friend for hide and seek. Setup chooses the pet and shows it through the visual, and Hide
 * stores a hide spot and passes this friend to it. From then on the spot supplies the seen and
 * found ranges, the hint locations and the found sequence. Before Hide, or after Clear, the friend
 * cannot be tapped and both ranges are zero. Clear undoes all of this and puts the object back
 * under the parent it had at Awake.
 */
using System.Collections;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.Minigames.AR.HideAndSeek
{
    /// <summary>
    /// A friend to find: it shows the pet it plays in that pet's costume, hides in a hide spot and,
    /// once tapped there, plays the spot's found sequence and goes back to where it started.
    /// </summary>
    public class HidingTamagotchiBehaviour : Findable, ITamagotchiWithCostume
    {
        [SerializeField] private TamagotchiVisual tamagotchiVisual;

        private TamagotchiID tamagotchiID;
        private ARHideSpot hideSpot;
        private Transform globalRoot;

        public TamagotchiID TamagotchiID { get { return tamagotchiID; } }

        /// <summary>
        /// The costume the player gave the pet, none for a pet not unlocked.
        /// </summary>
        public CostumeItem CostumeItem
        {
            get
            {
                UnlockedTamagotchi unlocked = PlayerData.Instance.GetUnlockedTamagotchi(tamagotchiID);
                // This gives CostumeItem.None both for a pet that is not unlocked and for one
                // without a costume, instead of null.
                return unlocked != null && unlocked.CostumeItem != null ? unlocked.CostumeItem : CostumeItem.None;
            }
        }

        public TamagotchiBehaviour TamagotchiBehaviour { get { return tamagotchiVisual.TamagotchiBehaviour; } }

        protected override Transform FindableTransform { get { return transform; } }
        protected override float SeenRange { get { return hideSpot != null ? hideSpot.SeenRange : 0f; } }
        protected override float FoundRange { get { return hideSpot != null ? hideSpot.FoundRange : 0f; } }

        private void Awake()
        {
            // This parent is where ResetToGlobalRootTransform returns the object, so the object
            // must start under that root.
            globalRoot = transform.parent;
        }

        public void Setup(TamagotchiID tamagotchiID)
        {
            this.tamagotchiID = tamagotchiID;
            tamagotchiVisual.Show(this);
        }

        public void Hide(ARHideSpot hideSpot)
        {
            this.hideSpot = hideSpot;
            hideSpot.Setup(this);
        }

        public Transform GetHintLocationAtStars(int stars)
        {
            // Hide must come first, or hideSpot is null here.
            return hideSpot.GetHintLocationAtStars(stars);
        }

        protected override bool CanBeTapped()
        {
            return hideSpot != null;
        }

        protected override IEnumerator FoundEnumerator()
        {
            yield return hideSpot.FoundEnumerator();
        }

        public void ResetToGlobalRootTransform()
        {
            // Passing false keeps the local values, so ResetLocal then sets the pose relative to
            // the root.
            transform.SetParent(globalRoot, false);
            transform.ResetLocal();
        }

        public override void Clear()
        {
            base.Clear();
            // The spot is cleared while it is still referenced. The object is reparented last,
            // after the visual is cleared.
            if (hideSpot != null)
                hideSpot.Clear();
            hideSpot = null;
            tamagotchiID = null;
            tamagotchiVisual.Clear();
            ResetToGlobalRootTransform();
        }
    }
}
