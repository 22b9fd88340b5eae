/*
 * Keeps the set of doodles on the board, grouped by sprite, so that a sprite with two live doodles
 * is a matchable pair. StartGameEnumerator has to run first: it builds the sprite lookup, spawns
 * singles, then gives some of them a twin. After a match, MakePairItemsDisappear animates the
 * pair, RemovePairItems returns it to the pool, and SpawnNewItemsAfterPair refills the board based
 * on DoodlePopManager's PairsFound. Hints move the hinted pair onto a separate material while one
 * shared material, used by every other doodle, is desaturated.
 */
using DG.Tweening;
using Pelsara.Pooling;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.General;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.MTF.Minigames.DoodlePop
{
    public class DoodlePopItemController : MonoBehaviour
    {
        #region VARIABLES

        [SerializeField]
        private SpriteInfo[] spriteInfos = null;

        [SerializeField]
        private DoodlePopItem itemTemplate = null;

        [SerializeField]
        private Material doodlePopItemMaterial;

        [SerializeField]
        private GameObject glowHintObject;

        [SerializeField]
        private ParticleSystemController matchPairEffectPrefab;

        [SerializeField]
        private ParticleSystemController explosionEffectPrefab;

        private ParticleSystemController explosionEffect;
        private Material fullSaturationMaterial;
        private Material changingSaturationMaterial;

        /// <summary>
        /// Built in StartGameEnumerator. SpawnItem looks every sprite up here, so it must exist
        /// before any spawn.
        /// </summary>
        private Dictionary<Sprite, SpriteInfo> spriteToSpriteInfo;
        /// <summary>
        /// Live doodles per sprite: one entry means a single and two mean a pair. After
        /// RemovePairItems the key stays with an empty list.
        /// </summary>
        private Dictionary<Sprite, List<DoodlePopItem>> spawnedItems = new Dictionary<Sprite, List<DoodlePopItem>>();
        /// <summary>
        /// Sprites with no live doodle, which is what SpawnNewItem draws from. SpawnItem removes a
        /// sprite and RemovePairItems puts it back.
        /// </summary>
        private HashSet<Sprite> notSpawnedItems;
        /// <summary>
        /// Raised by SpawnItem and lowered by 2 for each removed pair. It also sets the spawn
        /// radius.
        /// </summary>
        private int currentSpawnedItemsCount;
        /// <summary>
        /// SpawnDoubleItem adds one and RemovePairItems subtracts one.
        /// </summary>
        private int currentPairCount;
        /// <summary>
        /// Null while no hint is shown. RemoveHint and SaturateAllItemsOnContinue index
        /// spawnedItems with it.
        /// </summary>
        private Sprite hintedItemSprite = null;
        private GameObject glowHintObject1;
        private GameObject glowHintObject2;
        private ParticleSystemController matchPairEffect1;
        private ParticleSystemController matchPairEffect2;

        #endregion VARIABLES

        #region PUBLIC PROPERTIES

        public DoodlePopItem ItemTemplate
        {
            get
            {
                return itemTemplate;
            }
        }

        #endregion PUBLIC PROPERTIES

        #region PRIVATE PROPERTIES

        /// <summary>
        /// Created on first use, as a child of the controller placed one unit toward negative z.
        /// </summary>
        private ParticleSystemController ExplosionEffect
        {
            get
            {
                if (explosionEffect == null)
                {
                    explosionEffect = Instantiate(explosionEffectPrefab, transform);
                    explosionEffect.transform.localPosition = Vector3.back;
                }
                return explosionEffect;
            }
        }

        private int DesiredSpawnedItemsCount
        {
            get
            {
                // Example: with StartDoodlesCount 6, SpawnedDoodlesCount 1, PairsFound 3 and
                // MaxDoodlesCount 8, this gives min(8, 6 + 3) = 8.
                int desiredSpawnedItemsCount = MinigameSettingsSheet.DoodlePop.StartDoodlesCount + MinigameSettingsSheet.DoodlePop.SpawnedDoodlesCount * SingletonBehaviour<DoodlePopManager>.Instance.PairsFound;
                return Mathf.Min(MinigameSettingsSheet.DoodlePop.MaxDoodlesCount, desiredSpawnedItemsCount);
            }
        }

        private int DesiredPairsCount
        {
            get
            {
                int startingPairsCount = MinigameSettingsSheet.DoodlePop.StartPairsCount;
                // Uses integer division. Example: StartPairsCount 3, PairsFound 5 and
                // StepsToDecreasePairsCount 2 give 5 / 2 = 2, so max(1, 3 - 2) = 1.
                int pairsToReduce = SingletonBehaviour<DoodlePopManager>.Instance.PairsFound / MinigameSettingsSheet.DoodlePop.StepsToDecreasePairsCount;
                return Mathf.Max(1, startingPairsCount - pairsToReduce);
            }
        }

        #endregion PRIVATE PROPERTIES

        #region MONOBHEAVIOUR METHODS

        private void Awake()
        {
            // The template stays inactive. SpawnItem activates each pooled copy itself.
            itemTemplate.gameObject.SetActive(false);
            InitializeMaterials();
            InitializeGlowHintObjects();
            InitializeMatchEffects();
        }

        #endregion MONOBHEAVIOUR METHODS

        #region PUBLIC METHODS

        public IEnumerator StartGameEnumerator()
        {
            // ToDictionary throws on a duplicate key, so each SpriteInfo needs a distinct sprite.
            spriteToSpriteInfo = spriteInfos.ToDictionary(spriteInfo => spriteInfo.sprite);
            this.notSpawnedItems = new HashSet<Sprite>(spriteToSpriteInfo.Keys);
            this.spawnedItems.Clear();

            int doublePairCount = MinigameSettingsSheet.DoodlePop.StartPairsCount;
            // Example: StartDoodlesCount 8 and StartPairsCount 2 give 6 singles, then 2 twins, for
            // 8 doodles holding 2 pairs. Singles have to come first, because each double picks an
            // already spawned single.
            int singlesToSpawn = MinigameSettingsSheet.DoodlePop.StartDoodlesCount - doublePairCount;

            yield return SpawnNewItemsEnumerator(singlesToSpawn);
            yield return SpawnDoubleItemsEnumerator(doublePairCount);
        }

        #endregion PUBLIC METHODS

        #region PRIVATE METHODS

        private void InitializeMaterials()
        {
            // Both are runtime copies, so setting _Saturation never alters the asset. OnDestroy
            // destroys them.
            fullSaturationMaterial = new Material(doodlePopItemMaterial);
            fullSaturationMaterial.SetFloat("_Saturation", 1f);

            changingSaturationMaterial = new Material(doodlePopItemMaterial);
            changingSaturationMaterial.SetFloat("_Saturation", 1f);
        }

        private void InitializeGlowHintObjects()
        {
            // The source is deactivated before cloning so that the clones start hidden. The clones
            // have no parent until ShowHintPairEnumerator attaches them.
            glowHintObject.SetActive(false);
            glowHintObject1 = Instantiate(glowHintObject);
            glowHintObject2 = Instantiate(glowHintObject);
        }

        private void InitializeMatchEffects()
        {
            matchPairEffect1 = Instantiate(matchPairEffectPrefab, transform);
            // Stopped and hidden until MakePairItemsDisappear moves and plays them.
            matchPairEffect1.Stop();
            matchPairEffect1.gameObject.SetActive(false);

            matchPairEffect2 = Instantiate(matchPairEffectPrefab, transform);
            matchPairEffect2.Stop();
            matchPairEffect2.gameObject.SetActive(false);
        }

        private IEnumerator SpawnNewItemsEnumerator(int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                SpawnNewItem();
                // Waits 0.1 s between spawns, so the doodles appear one after another.
                yield return new WaitForSeconds(0.1f);
            }
        }

        private void SpawnNewItem()
        {
            // Logs an error and spawns nothing when every sprite already has a doodle on the
            // board.
            if(this.notSpawnedItems.Count == 0)
            {
                Debug.LogError("No more unique items can be spawned");
                return;
            }

            // Picks a uniformly random index into the set's enumeration order.
            Sprite randomSprite = this.notSpawnedItems.ElementAt(Random.Range(0, this.notSpawnedItems.Count));
            SpawnItem(randomSprite);
        }

        private IEnumerator SpawnDoubleItemsEnumerator(int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                SpawnDoubleItem();
                yield return new WaitForSeconds(0.1f);
            }
        }
        private void SpawnDoubleItem()
        {
            Sprite randomSprite = this.GetRandomSpawnedSingleSprite();
            SpawnItem(randomSprite);
            // Adds a twin to an existing single, which makes that sprite a pair.
            currentPairCount++;
        }

        private Sprite GetRandomSpawnedSingleSprite()
        {
            int spriteClounts = this.spawnedItems.Keys.Count;
            // Scans circularly from a random start, e.g. with 4 entries starting at 2 it visits 2,
            // 3, 0, 1. Entries holding 0 or 2 doodles are skipped, and it returns null after one
            // full loop without a single.
            int randomStartingPoint = Random.Range(0, spriteClounts);
            int iterationPoint = randomStartingPoint;

            do
            {
                KeyValuePair<Sprite, List<DoodlePopItem>> spawnedItemPair = this.spawnedItems.ElementAt(iterationPoint);
                if (spawnedItemPair.Value.Count == 1)
                {
                    return spawnedItemPair.Key;
                }

                iterationPoint++;
                if(iterationPoint >= spriteClounts)
                {
                    iterationPoint = 0;
                }
            } while (iterationPoint != randomStartingPoint);

            Debug.LogError("There is no possibility to spawn a double!");
            return null;
        }

        private void SpawnItem(Sprite sprite)
        {
            DoodlePopItem item = SimplePool.Spawn(itemTemplate, transform);
            // The position is computed before currentSpawnedItemsCount is incremented below.
            item.transform.localPosition = GetSpawnItemPosition();
            item.gameObject.SetActive(true);
            SpriteInfo spriteInfo = this.spriteToSpriteInfo[sprite];
            item.Initialize(spriteInfo);

            // Every doodle starts on the shared material, so one hint fade reaches all of them.
            item.SetMaterial(changingSaturationMaterial);

            if (spawnedItems.ContainsKey(sprite))
            {
                spawnedItems[sprite].Add(item);
            }
            else
            {
                spawnedItems[sprite] = new List<DoodlePopItem>() { item };
            }

            if (this.notSpawnedItems.Contains(sprite))
            {
                this.notSpawnedItems.Remove(sprite);
            }

            currentSpawnedItemsCount++;
        }

        private Vector3 GetSpawnItemPosition()
        {
            // The radius grows by 0.02 per live doodle. With 10 live doodles, the new one lands
            // within 0.2 of the origin.
            return Random.insideUnitCircle * currentSpawnedItemsCount * 0.02f;
        }

        public bool IsPair(DoodlePopItem item)
        {
            // True only while both doodles of this sprite are still listed.
            return spawnedItems[item.Sprite].Count == 2;
        }

        public void SpawnNewItemsAfterPair()
        {
            CreateDistraction();
            // Adds at most one new pair per call. Singles then top the board up to the desired
            // count.
            if (currentPairCount < this.DesiredPairsCount)
            {
                SpawnDoubleItem();
            }

            while (currentSpawnedItemsCount < this.DesiredSpawnedItemsCount)
            {
                SpawnNewItem();
            }
        }

        private void CreateDistraction()
        {
            // Gives every live doodle an outward impulse and plays the explosion effect.
            foreach (KeyValuePair<Sprite, List<DoodlePopItem>> itemEntry in spawnedItems)
            {
                List<DoodlePopItem> doodleItems = itemEntry.Value;
                for (int i = 0; i < doodleItems.Count; i++)
                {
                    doodleItems[i].DistractUser();
                }
            }

            this.ExplosionEffect.Play();
        }

        public IEnumerator MakePairItemsDisappear(DoodlePopItem item)
        {
            // The glow objects are children of the hinted doodles. Clearing the hint first
            // reparents and hides them before the doodles shrink.
            if (hintedItemSprite != null)
            {
                RemoveHint();
            }

            // This reads the same list that RemovePairItems clears, so it has to run before
            // RemovePairItems.
            List<DoodlePopItem> doodlePopItems = spawnedItems[item.Sprite];
            if (doodlePopItems.Count != 2)
            {
                Debug.LogError("Tried to disappear item double but count was: " + doodlePopItems.Count);
            }

            // Places each effect at its doodle's world position, shifted one unit toward negative
            // z.
            matchPairEffect1.transform.position = doodlePopItems[0].transform.position + Vector3.back;
            matchPairEffect1.gameObject.SetActive(true);
            matchPairEffect1.Play();
            matchPairEffect2.transform.position = doodlePopItems[1].transform.position + Vector3.back;
            matchPairEffect2.gameObject.SetActive(true);
            matchPairEffect2.Play();

            doodlePopItems[0].Disappear();
            doodlePopItems[1].Disappear();

            // Waits only on the second doodle, because both shrink tweens start in the same frame
            // with the same length.
            yield return doodlePopItems[1].WaitForDisappeared();
        }

        public void RemovePairItems(DoodlePopItem item)
        {
            List<DoodlePopItem> doodlePopItems = spawnedItems[item.Sprite];
            if (doodlePopItems.Count != 2)
            {
                Debug.LogError("Tried to remove item double but count was: " + doodlePopItems.Count);
            }

            // Despawns every listed doodle, even when the count isn't 2.
            for (int i = 0; i < doodlePopItems.Count; i++)
            {
                SimplePool.Despawn(doodlePopItems[i]);
            }

            // The key is kept with an empty list, and the sprite goes back into notSpawnedItems so
            // it can be spawned again later.
            this.spawnedItems[item.Sprite].Clear();
            this.notSpawnedItems.Add(item.Sprite);

            this.currentPairCount--;
            this.currentSpawnedItemsCount -= 2;
        }

        private void RemoveHint()
        {
            // Restores full saturation on the shared material. This requires hintedItemSprite to
            // be non-null.
            changingSaturationMaterial.SetFloat("_Saturation", 1f);
            // Moves the glows back under the controller so they don't stay attached to doodles
            // returning to the pool.
            glowHintObject1.transform.SetParent(transform);
            glowHintObject1.SetActive(false);
            glowHintObject2.transform.SetParent(transform);
            glowHintObject2.SetActive(false);

            List<DoodlePopItem> spawnedPairedItems = this.spawnedItems[hintedItemSprite];
            spawnedPairedItems[0].RemoveHint();
            spawnedPairedItems[1].RemoveHint();

            hintedItemSprite = null;
        }

        /// <summary>
        /// Uses world positions and returns 0, 0 when there are no doodles. Example: doodles at (1,
        /// -3) and (-2, 0.5) give 2 and 3.
        /// </summary>
        public void GetItemsMaxAbsXAndY(out float absMaxX, out float absMaxY)
        {
            absMaxX = 0f;
            absMaxY = 0f;

            foreach (KeyValuePair<Sprite, List<DoodlePopItem>> itemEntry in spawnedItems)
            {
                List<DoodlePopItem> doodleItems = itemEntry.Value;
                for (int i = 0; i < doodleItems.Count; i++)
                {
                    absMaxX = Mathf.Max(absMaxX, Mathf.Abs(doodleItems[i].transform.position.x));
                    absMaxY = Mathf.Max(absMaxY, Mathf.Abs(doodleItems[i].transform.position.y));
                }
            }
        }

        public IEnumerator ShowHintPairEnumerator(bool fullyDesaturateRest)
        {
            // Takes the first pair in dictionary order.
            DoodlePopItem pairItem = this.GetItemThatIsAPair();
            hintedItemSprite = pairItem.Sprite;

            List<DoodlePopItem> pairItems = spawnedItems[hintedItemSprite];
            pairItems[0].ShowAsHint();
            pairItems[1].ShowAsHint();

            glowHintObject1.transform.SetParent(pairItems[0].transform);
            glowHintObject1.transform.localPosition = Vector3.forward * 0.1f;
            // Position and scale are local to the doodle, so the glow is 4 times the doodle's size
            // and sits 0.1 along its forward axis.
            glowHintObject1.transform.localScale = Vector3.one * 4f;
            glowHintObject1.SetActive(true);
            glowHintObject2.transform.SetParent(pairItems[1].transform);
            glowHintObject2.transform.localPosition = Vector3.forward * 0.1f;
            glowHintObject2.transform.localScale = Vector3.one * 4f;
            glowHintObject2.SetActive(true);

            // The other doodles fade from 1 to either 0 or 0.5 over 0.5 s.
            float endSaturationValue = fullyDesaturateRest ? 0.0f : 0.5f;

            // The pair moves to its own material, so the fade leaves it fully coloured.
            pairItems[0].SetMaterial(fullSaturationMaterial);
            pairItems[1].SetMaterial(fullSaturationMaterial);
            yield return DOVirtual.Float(1f, endSaturationValue, 0.5f, value =>
            {
                changingSaturationMaterial.SetFloat("_Saturation", value);
            }).WaitForCompletionEnumerator();
        }

        public void SaturateAllItemsOnContinue()
        {
            // Puts the pair back on the shared material and tweens it back to full saturation
            // without waiting. The glow and hintedItemSprite are left for RemoveHint.
            List<DoodlePopItem> pairItems = this.spawnedItems[this.hintedItemSprite];
            pairItems[0].SetMaterial(this.changingSaturationMaterial);
            pairItems[1].SetMaterial(this.changingSaturationMaterial);
            DOVirtual.Float(0f, 1f, 0.5f, value =>
            {
                changingSaturationMaterial.SetFloat("_Saturation", value);
            });
        }

        public DoodlePopItem GetItemThatIsAPair()
        {
            foreach (KeyValuePair<Sprite, List<DoodlePopItem>> itemEntry in spawnedItems)
            {
                List<DoodlePopItem> doodleItems = itemEntry.Value;
                if(doodleItems.Count == 2)
                {
                    // Returns the first doodle of the first pair found, or null when there is no
                    // pair.
                    return doodleItems[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Every doodle gets its own random phase through Jiggle.
        /// </summary>
        public void JiggleItems(bool jiggleHarder)
        {
            foreach (KeyValuePair<Sprite, List<DoodlePopItem>> itemEntry in spawnedItems)
            {
                List<DoodlePopItem> doodleItems = itemEntry.Value;
                for (int i = 0; i < doodleItems.Count; i++)
                {
                    doodleItems[i].Jiggle(jiggleHarder);
                }
            }
        }

        public void StopJigglingItems()
        {
            foreach (KeyValuePair<Sprite, List<DoodlePopItem>> itemEntry in spawnedItems)
            {
                List<DoodlePopItem> doodleItems = itemEntry.Value;
                for (int i = 0; i < doodleItems.Count; i++)
                {
                    doodleItems[i].StopJiggling();
                }
            }
        }

        /// <summary>
        /// Pushes every doodle outward and switches off its inward pull, so the board stays
        /// scattered.
        /// </summary>
        public void ExplodeItems()
        {
            foreach (KeyValuePair<Sprite, List<DoodlePopItem>> itemEntry in spawnedItems)
            {
                List<DoodlePopItem> doodleItems = itemEntry.Value;
                for (int i = 0; i < doodleItems.Count; i++)
                {
                    doodleItems[i].Explode();
                }
            }

            this.ExplosionEffect.Play();
        }

        private void OnDestroy()
        {
            // Clears the pool and destroys the two runtime materials, since Unity does not free
            // materials created with new on its own.
            SimplePool.ClearPool(itemTemplate);

            Destroy(fullSaturationMaterial);
            Destroy(changingSaturationMaterial);
        }

        #endregion PRIVATE METHODS
    }
}
