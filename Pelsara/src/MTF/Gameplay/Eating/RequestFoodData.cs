/*
 * Picks a food item for the active tamagotchi to ask for, steering it toward a locked next-phase
 * tamagotchi when one can be hinted. GenerateRequestFoodItem returns the stored item and rebuilds
 * it through SetNewFoodRequest when the item is missing, its time has passed, or the hint is
 * missing or no longer in the next phase. SetNewFoodRequest refreshes the hint on PlayerData,
 * fills the shared foodCategoryChances weights, draws a category and then a liked food from it.
 * Eating the requested item only delays the next rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Poop;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Eating
{
    public class RequestFoodData
    {
        [SerializeField]
        private FoodItem requestFoodItem;

        [SerializeField]
        public DateTime newFoodRequestAtTime;

        /// <summary>
        /// Only the item is cleared, not the time. The next GenerateRequestFoodItem call rebuilds
        /// because the item is null.
        /// </summary>
        public void Reset()
        {
            requestFoodItem = null;
        }

        public FoodItem GenerateRequestFoodItem()
        {
            // A null hint fails both the third and fourth checks. While no hint can be set, every
            // call therefore builds a new request.
            if (requestFoodItem == null ||
                newFoodRequestAtTime < DateTime.UtcNow ||
                Singleton<PlayerData>.Instance.HintedTamagotchiID == null ||
                !IsHintedTamagotchiInNextPhase())
            {
                SetNewFoodRequest();
            }
            return requestFoodItem;
        }

        public void OnEatRequestedFoodItem()
        {
            // Keeps the current item and pushes the next rebuild to
            // AteRequestedFoodIntervalMinutes from now. This replaces the
            // RequestFoodIntervalMinutes time set when the request was built.
            newFoodRequestAtTime =
                DateTime.UtcNow.AddMinutes(GeneralSheet.Eating.AteRequestedFoodIntervalMinutes);
        }

        private void SetHintedTamagotchiID()
        {
            // Hint candidates are next-phase tamagotchis that are still locked and not secret. One
            // is drawn at random, or the hint is set to null when there are none.
            IList<TamagotchiID> tamagotchiIDs =
                EvolutionPhaseIDs.GetNextPhaseTamagotchis();
            List<TamagotchiID> lockedTamagotchis = new List<TamagotchiID>();
            for (int i = tamagotchiIDs.Count - 1; i >= 0; --i)
            {
                TamagotchiID tamagotchiID = tamagotchiIDs[i];
                if (tamagotchiID.IsLocked && !tamagotchiID.IsSecret)
                    lockedTamagotchis.Add(tamagotchiID);
            }

            Singleton<PlayerData>.Instance.SetHintedTamagotchiID(
                lockedTamagotchis.Count == 0 ? null : lockedTamagotchis.Random());
        }

        /// <summary>
        /// Weighted category pool shared by every instance through the static field.
        /// SetNewFoodRequest clears it before each fill, so it holds only the weights of the
        /// request being built. Each weight is points raised to ChanceExponent. With an exponent of
        /// 2, a category worth 3 points weighs 9 against 4 for one worth 2.
        /// </summary>
        private static readonly RandomList<FoodCategory> foodCategoryChances = new RandomList<FoodCategory>();

        /// <summary>
        /// Fallback fill used when there is no hint. Unlike the hint choice, secret locked
        /// tamagotchis count here. Only categories the current tamagotchi likes and that give
        /// positive points are added.
        /// </summary>
        private void SetRandomFoodRequest()
        {
            TamagotchiID currentTama = Pelsara.Framework.Services.Services.ActiveTamagotchi.TamagotchiID;
            IList<TamagotchiID> tamagotchiIDs =
                EvolutionPhaseIDs.GetNextPhaseTamagotchis();
            for (int i = 0; i < tamagotchiIDs.Count; ++i)
            {
                TamagotchiID nextTama = tamagotchiIDs[i];

                if (!nextTama.IsLocked)
                    continue;

                for (int k = 0; k < FoodCategory.Values.Count; ++k)
                {
                    FoodCategory category = FoodCategory.Values[k];
                    if (!currentTama.LikesFoodCategory(category))
                        continue;
                    
                    int evolutionPointsToGet = nextTama.GetEvolutionPointsFromCategory(category);
                    if (evolutionPointsToGet <= 0)
                        continue;

                    foodCategoryChances.AddOrUpdate(category, Mathf.Pow(evolutionPointsToGet, GeneralSheet.Hints.ChanceExponent));
                }
            }
        }

        /// <summary>
        /// Adds liked categories worth at least evolutionPointsMinimum to the hinted tamagotchi.
        /// The pool is empty on entry, so it returns true exactly when something was added.
        /// </summary>
        private bool SetHintedFoodRequest(int evolutionPointsMinimum)
        {
            TamagotchiID currentTama = Pelsara.Framework.Services.Services.ActiveTamagotchi.TamagotchiID;
            TamagotchiID hintedTama = Singleton<PlayerData>.Instance.HintedTamagotchiID;

            for (int k = 0; k < FoodCategory.Values.Count; ++k)
            {
                FoodCategory category = FoodCategory.Values[k];
                if (!currentTama.LikesFoodCategory(category))
                    continue;

                int evolutionPointsToGet = hintedTama.GetEvolutionPointsFromCategory(category);
                if (evolutionPointsToGet < evolutionPointsMinimum)
                    continue;

                foodCategoryChances.AddOrUpdate(category, Mathf.Pow(evolutionPointsToGet, GeneralSheet.Hints.ChanceExponent));
            }

            return foodCategoryChances.Count > 0;
        }

        private bool IsHintedTamagotchiInNextPhase()
        {
            if (Singleton<PlayerData>.Instance.HintedTamagotchiID == null)
                return false;

            IList<TamagotchiID> tamagotchiIDs =
                EvolutionPhaseIDs.GetNextPhaseTamagotchis();
            return tamagotchiIDs.Contains(Singleton<PlayerData>.Instance.HintedTamagotchiID);
        }

        private void SetNewFoodRequest()
        {
            // The next-request time is set before anything else, so it is in place even when the
            // fallback item is used.
            newFoodRequestAtTime =
                DateTime.UtcNow.AddMinutes(GeneralSheet.Eating.RequestFoodIntervalMinutes);
            foodCategoryChances.Clear();

            if (Singleton<PlayerData>.Instance.HintedTamagotchiID == null || !IsHintedTamagotchiInNextPhase())
                SetHintedTamagotchiID();

            if (Singleton<PlayerData>.Instance.HintedTamagotchiID == null)
            {
                SetRandomFoodRequest();
            }
            else
            {
                // Tries stricter minimums first (3, then 2, then 1 points) and stops at the first
                // that yields any category. If even 1 yields nothing, the pool stays empty.
                for (int i = 3; i >= 1; --i)
                {
                    if (SetHintedFoodRequest(i))
                        break;
                }
            }

            FoodCategory category = foodCategoryChances.ChooseRandom();
            // When no category is chosen, the choice of item is left to the fallback below.
            if (category != null)
            {
                requestFoodItem = Pelsara.Framework.Services.Services.ActiveTamagotchi.TamagotchiID.GetRandomLikedFoodFromCategory(category);
            }

            if (requestFoodItem == null)
            {
                Debug.LogWarning("Could not find an appropriate food item, currentTama = " + Pelsara.Framework.Services.Services.ActiveTamagotchi.TamagotchiID + "hintedTama = " + Singleton<PlayerData>.Instance.HintedTamagotchiID);
                // Last resort when no liked food could be matched: any unlocked food item.
                requestFoodItem = FoodItem.GetRandomUnlockedFoodItem();
            }
        }

        public bool IsRequestedFoodItem(FoodItem foodItem)
        {
            // Uses == against the stored item, so it only matches the request currently held.
            return foodItem == requestFoodItem;
        }
    }
}
