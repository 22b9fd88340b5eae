/*
 * Runs the timeline for one town memorable moment. Setup spawns the main tamagotchi and its
 * friends from the pool into the TamagotchiInSequence binders, hides the town item and takes its
 * position, and sets the new-moment glow. HideTamasToPoofAppear and PoofAppearTamas pause the
 * sequence with the tamagotchis hidden, then resume it and reveal them with a poof. The
 * per-tamagotchi restore data is shared between these calls. ClearAndDestroy undoes all of this,
 * returns the spawned objects to the pool and destroys the sequence.
 */
using System.Collections.Generic;
using Pelsara.MTF.Animations;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Player;
using Pelsara.MTF.Timelines;
using Pelsara.MTF.Visuals;
using UnityEngine;

namespace Pelsara.MTF.Memories {
    public class MemorableMomentSequenceController : SequenceController<MemorableMomentSequenceController.SetupData> {

        /// <summary>
        /// Float shader property used as the glow switch, written as 1 or 0 on every child material
        /// that has it.
        /// </summary>
        private const string NEW_MOMENT_SHADER_PROPERTY = "_NewMoment";

        /// <summary>
        /// Data Setup needs: the moment gives the tamagotchi IDs and the completion state, and the
        /// town item is hidden and gives the spawn pose.
        /// </summary>
        public class SetupData {
            private readonly TamaTownMemorableMoment moment;
            private readonly GameObject townItem;

            public SetupData(TamaTownMemorableMoment moment, GameObject townItem) {
                this.moment = moment;
                this.townItem = townItem;
            }

            public TamaTownMemorableMoment Moment => moment;
            public GameObject TownItem => townItem;
        }

        /// <summary>
        /// Moment used only by TestInternal to fill the binders with tamagotchis in the editor.
        /// </summary>
        [Header("Editor testing")]
        [SerializeField]
        private TamaTownMemorableMoment editorTamaTownMemorableMoment = null;

        private GameObject mainTamaGO;
        /// <summary>
        /// Null unless the tamagotchis are hidden for a poof. RestoreTamas relies on this to know
        /// whether there is anything to undo.
        /// </summary>
        private HideRestoreData mainTamaRestoreData;
        /// <summary>
        /// Same order as friendGOs, so entry i restores friend i.
        /// </summary>
        private List<HideRestoreData> friendsRestoreData;

        /// <summary>
        /// Filled once on demand by SetGlowOnMaterials and emptied by Setup, so renderers of newly
        /// spawned tamagotchis are included.
        /// </summary>
        private List<Renderer> allChildRenderers = new List<Renderer>();
        private List<GameObject> friendGOs = new List<GameObject>();

        protected override bool UseTamagotchiBindersInEditor => false;

        protected override void TestInternal() {
            if (editorTamaTownMemorableMoment == null) {
                Debug.LogError("Please set a memorable moment");
                return;
            }

            var mainTamaID = editorTamaTownMemorableMoment.TamagotchiID;
            var friendIDs = editorTamaTownMemorableMoment.FriendIDs;

            // One binder is needed for the main tamagotchi and one per friend: a moment with two
            // friends needs at least three binders.
            if (Binders.Count < 1 + friendIDs.Count) {
                Debug.LogErrorFormat(gameObject, "Not enough '{0}' components ({1}) for moment ({2})", nameof(TamagotchiInSequence), Binders.Count, 1 + friendIDs.Count);
                return;
            }

            var tamaInSequenceComponents = GetBindersByType<TamagotchiInSequence>();
            tamaInSequenceComponents[0].TestInEditorWithTamagotchi(mainTamaID);
            if (friendIDs != null) {
                for (int i = 0; i < friendIDs.Count; i++) {
                    tamaInSequenceComponents[i + 1].TestInEditorWithTamagotchi(friendIDs[i]);
                }
            }
        }

        public override void Setup(SetupData setupData) {
            // Stops before anything is spawned if there are too few binders, so an incomplete
            // setup is never built.
            if (Binders.Count < 1 + setupData.Moment.FriendIDs.Count) {
                Debug.LogErrorFormat(gameObject, "Not enough '{0}' components ({1}) for moment ({2})", nameof(TamagotchiInSequence), Binders.Count, 1 + setupData.Moment.FriendIDs.Count);
                return;
            }

            SpawnMainTama(setupData.Moment.TamagotchiID);
            SpawnFriends(setupData.Moment.FriendIDs);
            // The list is emptied after spawning, so the next glow update collects the new
            // tamagotchis' renderers too.
            allChildRenderers.Clear();

            IList<TamagotchiInSequence> tamaInSequenceComponents = GetBindersByType<TamagotchiInSequence>();
            // The main tamagotchi always takes the first binder. Friends take the following
            // binders in FriendIDs order.
            tamaInSequenceComponents[0].Setup(mainTamaGO);

            // The town item is hidden while the sequence stands in its place. The moment's
            // HideSequence activates it again.
            setupData.TownItem.SetActive(false);

            for (int i = 0; i < friendGOs.Count; i++) {
                tamaInSequenceComponents[i + 1].Setup(friendGOs[i]);
            }

            // Puts the sequence at the town item's pose so the tamagotchis appear where the item
            // was.
            transform.position = setupData.TownItem.transform.position;
            transform.rotation = setupData.TownItem.transform.rotation;

            // Only an incomplete moment glows. OnMomentTriggered turns the glow off once the
            // moment is clicked.
            SetGlowOnMaterials(!setupData.Moment.IsComplete);
        }

        private void SpawnMainTama(TamagotchiID tamagotchiID) {
            ITamagotchiWithCostume costume;

            // If the moment's tamagotchi is the active one, its costume comes from the active
            // tamagotchi. Otherwise it comes from the player's unlocked tamagotchi data.
            if (Singleton<ActiveTamagotchi>.Instance.TamagotchiID == tamagotchiID) {
                costume = Singleton<ActiveTamagotchi>.Instance;
            }
            else {
                costume = Singleton<PlayerData>.Instance.GetUnlockedTamagotchi(tamagotchiID);
            }

            mainTamaGO = Pooling.SimplePool.Spawn(costume.GetPrefab(), transform);
            // Audio is turned off on every spawned tamagotchi, main and friends alike.
            mainTamaGO.GetComponent<TamagotchiBehaviour>().SetAllowAudio(false);
            mainTamaGO.transform.ResetLocal();
        }

        private void SpawnFriends(List<TamagotchiID> tamagotchiIDs) {
            for (int i = 0; i < tamagotchiIDs.Count; i++) {
                GameObject go = Pooling.SimplePool.Spawn(Singleton<PlayerData>.Instance.GetUnlockedTamagotchi(tamagotchiIDs[i]).GetPrefab(), transform);
                go.transform.ResetLocal();
                go.GetComponent<TamagotchiBehaviour>().SetAllowAudio(false);
                friendGOs.Add(go);
            }
        }

        private void SetGlowOnMaterials(bool enabled) {
            if (allChildRenderers.Count == 0) {
                // Renderers are gathered only when the cached list is empty. Later calls reuse the
                // same list.
                gameObject.GetComponentsInChildren(allChildRenderers);
            }

            for (int i = 0; i < allChildRenderers.Count; i++) {
                var childRenderer = allChildRenderers[i];
                // Materials without the property are skipped, so only shaders that support the
                // glow are touched.
                if (childRenderer.material.HasProperty(NEW_MOMENT_SHADER_PROPERTY)) {
                    childRenderer.material.SetFloat(NEW_MOMENT_SHADER_PROPERTY, enabled ? 1 : 0);
                }
            }
        }

        public void OnMomentTriggered() {
            SetGlowOnMaterials(false);
        }

        /// <summary>
        /// Tamagotchis are shown again and the glow is cleared before despawning, so pooled objects
        /// do not stay hidden or glowing. The sequence object itself is then destroyed.
        /// </summary>
        public override void ClearAndDestroy() {
            RestoreTamas();
            SetGlowOnMaterials(false);
            Pooling.SimplePool.Despawn(mainTamaGO);
            mainTamaGO = null;
            for (int i = 0; i < friendGOs.Count; i++) {
                Pooling.SimplePool.Despawn(friendGOs[i]);
            }
            friendGOs.Clear();

            Destroy(gameObject);
        }

        public void HideTamasToPoofAppear() {
            // New restore data is made on each call. Every animator's culling mode and the
            // renderers it hid are recorded for RestoreTamas.
            mainTamaRestoreData = new HideRestoreData();
            HideTama(mainTamaGO, mainTamaRestoreData);

            friendsRestoreData = new List<HideRestoreData>();
            for (int i = 0; i < friendGOs.Count; i++) {
                var friendRestoreData = new HideRestoreData();
                friendsRestoreData.Add(friendRestoreData);
                HideTama(friendGOs[i], friendRestoreData);
            }

            // The timeline waits paused with the tamagotchis invisible until PoofAppearTamas
            // resumes it.
            Pause();
        }

        private void HideTama(GameObject tamaGO, HideRestoreData restoreData) {
            restoreData.Animator = tamaGO.GetComponentInChildren<Animator>(true);
            restoreData.CullingMode = restoreData.Animator.cullingMode;
            // AlwaysAnimate keeps the animator updating while its renderers are off. The previous
            // mode is saved so ShowTama can put it back.
            restoreData.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

            restoreData.Renderers = tamaGO.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < restoreData.Renderers.Length; i++) {
                restoreData.Renderers[i].enabled = false;
            }
        }

        public void PoofAppearTamas() {
            // Resume comes first, then a poof effect at each tamagotchi's hip bone, and then the
            // renderers are turned back on.
            Resume();
            VisualEffect.Poof.SpawnOn(mainTamaGO.GetComponent<LinkingBoneTransforms>().GetBoneTransform(Bone.Hip), Vector3.zero);
            for (int i = 0; i < friendGOs.Count; i++) {
                VisualEffect.Poof.SpawnOn(friendGOs[i].GetComponent<LinkingBoneTransforms>().GetBoneTransform(Bone.Hip), Vector3.zero);
            }
            RestoreTamas();
        }

        private void RestoreTamas() {
            // Nothing is hidden, so there is nothing to restore. ClearAndDestroy can therefore
            // call this in every case.
            if (mainTamaRestoreData == null) return;

            ShowTama(mainTamaGO, mainTamaRestoreData);
            for (int i = 0; i < friendGOs.Count; i++) {
                ShowTama(friendGOs[i], friendsRestoreData[i]);
            }
            // Both restore fields are cleared, so the next HideTamasToPoofAppear starts fresh and
            // a second restore does nothing.
            friendsRestoreData.Clear();
            mainTamaRestoreData = null;
            friendsRestoreData = null;
        }

        private void ShowTama(GameObject tamaGO, HideRestoreData restoreData) {
            restoreData.Animator.cullingMode = restoreData.CullingMode;
            for (int i = 0; i < restoreData.Renderers.Length; i++) {
                restoreData.Renderers[i].enabled = true;
            }
        }

        /// <summary>
        /// Holds what HideTama changed on one tamagotchi so ShowTama can undo it.
        /// </summary>
        private class HideRestoreData {
            public Animator Animator;
            public Renderer[] Renderers;
            public AnimatorCullingMode CullingMode;
        }
    }
}
