/*
 * A coin or clock placed at a fixed hiding spot in the scene. The manager calls SpawnCoin or
 * SpawnClock, which spawns a pooled model as a child and adds a box collider sized for that kind
 * of item. When the Findable base runs FoundEnumerator, the model and collider are removed and a
 * particle effect is spawned in their place. Clear despawns both the model and any particles, so
 * the same spot can take a new item on the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pelsara.Pooling;
using Pelsara.MTF.Audio;

namespace Pelsara.MTF.Minigames.AR.HideAndSeek
{
    public class HiddenItem : Findable
    {
        /// <summary>
        /// Per-spot switches read by the manager, which only spawns a coin where AllowCoin is true
        /// and a clock where AllowClock is true.
        /// </summary>
        [SerializeField]
        private bool allowCoin = true;
        [SerializeField]
        private bool allowClock = true;

        /// <summary>
        /// Serialized per spot and passed to the base class through the SeenRange and FoundRange
        /// overrides.
        /// </summary>
        [SerializeField]
        protected float seenRange = 10f;
        [SerializeField]
        protected float foundRange = 3f;

        #region Privates
        private Quaternion originalRotation;
        private GameObject prefab3DInstance;
        private BoxCollider boxCollider;

        private GameObject foundParticlesPrefab;
        private GameObject foundParticlesInstance;

        /// <summary>
        /// Set by the last Spawn call and not reset by Clear, so they are only meaningful while
        /// Used is true.
        /// </summary>
        private bool isCoin;
        private bool isClock;
        #endregion

        #region Getters
        public bool AllowCoin { get { return this.allowCoin; } }
        public bool AllowClock { get { return this.allowClock; } }

        protected override float SeenRange { get { return this.seenRange; } }
        protected override float FoundRange { get { return this.foundRange; } }
        public bool IsCoin { get { return this.isCoin; } }
        public bool IsClock { get { return this.isClock; } }

        protected override Transform FindableTransform { get { return this.transform; } }

        #endregion

        #region Functions
        public void SpawnCoin(GameObject prefab, GameObject foundParticlesPrefab)
        {
            this.foundParticlesPrefab = foundParticlesPrefab;
            this.prefab3DInstance = prefab.Spawn(this.transform);

            // The collider is measured from render bounds after the model is spawned, then
            // tripled, e.g. bounds 0.4 wide give a 1.2 wide box.
            this.boxCollider = this.gameObject.AddBoxColliderBasedOnRenderBounds();
            this.boxCollider.size = this.boxCollider.size * 3f;

            this.isClock = false;
            this.isCoin = true;
        }

        public void SpawnClock(GameObject prefab, GameObject foundParticlesPrefab)
        {
            this.foundParticlesPrefab = foundParticlesPrefab;
            this.prefab3DInstance = prefab.Spawn(this.transform);

            this.boxCollider = this.gameObject.AddBoxColliderBasedOnRenderBounds();
            // The clock ignores the measured bounds and gets a fixed 2x2x2 box, raised 0.3 on Y.
            this.boxCollider.size = new Vector3(2f, 2f, 2f);
            this.boxCollider.center = new Vector3(0f, 0.3f, 0f);

            this.isCoin = false;
            this.isClock = true;
        }


        /// <summary>
        /// True from a Spawn call until the model is cleared, either by being found or by Clear.
        /// The manager uses it to keep a clock off a spot that already holds a coin.
        /// </summary>
        public bool Used { get { return this.prefab3DInstance != null; } }

        protected override IEnumerator FoundEnumerator()
        {
            this.ClearPrefabInstance();
            // The particles take the model's place at the spot, and their rotation is set to world
            // identity whatever the spot's orientation.
            this.foundParticlesInstance = this.foundParticlesPrefab.Spawn(transform);
            this.foundParticlesInstance.transform.rotation = Quaternion.identity;
            yield break;
        }

        public override void Clear()
        {
            base.Clear();
            this.ClearPrefabInstance();
            this.ClearParticleInstance();
        }

        private void ClearPrefabInstance()
        {
            // The collider is destroyed only together with the model, since the same Spawn call
            // creates both.
            if (this.prefab3DInstance != null)
            {
                this.prefab3DInstance.Despawn();
                this.prefab3DInstance = null;

                Destroy(this.boxCollider);
                this.boxCollider = null;
            }
        }

        private void ClearParticleInstance()
        {
            if (this.foundParticlesInstance != null)
            {
                this.foundParticlesInstance.Despawn();
                this.foundParticlesInstance = null;
            }
        }
        #endregion
    }

}
