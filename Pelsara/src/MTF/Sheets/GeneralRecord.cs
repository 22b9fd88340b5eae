/*
 * Holds one row of tuning values. Each private field is bound through a Column attribute to a
 * dotted Group.Key name and exposed through a read-only property of the same type. Serializable
 * lets Unity serialize the class wherever it is embedded, and SerializeField lets it serialize
 * each private field. Nothing here validates, converts or derives a value. Units named in the
 * columns, such as Minutes or InHours, are kept as written, and callers do any conversion.
 */
using System;
using UnityEngine;
using Pelsara.Framework.Sheets;


namespace Pelsara.MTF.Sheets
{
    /// <summary>
    /// Record holding values used across gamecode.
    /// </summary>
    [Serializable]
    public class GeneralRecord
    {
        #region Columns

        /// <summary>
        /// Column names are plain strings, so a typo still compiles, and the C# field can be
        /// renamed without touching the name. The five Hints values are floats, so fractional
        /// values are kept.
        /// </summary>
        [SerializeField] [Column(Name = "Hints.ShowInterval")]
        private float hintsShowInterval;

        [SerializeField] [Column(Name = "Hints.ShowDuration")]
        private float hintsShowDuration;

        [SerializeField] [Column(Name = "Hints.MaximumHungerValue")]
        private float hintsMaximumHungerValue;

        [SerializeField] [Column(Name = "Hints.ChanceExponent")]
        private float hintsChanceExponent;

        [SerializeField] [Column(Name = "Hints.ConsistencyDuration")]
        private float hintsConsistencyDuration;

        /// <summary>
        /// Float with no unit in its name; this class does no conversion, so the unit is whatever
        /// the reading code assumes.
        /// </summary>
        [SerializeField] [Column(Name = "Droppings.RespawnDuration")]
        private float droppingsRespawnDuration;

        /// <summary>
        /// Int, so a fractional value cannot be held in this field.
        /// </summary>
        [SerializeField] [Column(Name = "EggOpening.XPGain")]
        private int eggOpeningXPGain;


        /// <summary>
        /// Four separate per-stage values: Baby, Toddler, Teen and Adult. The record does not
        /// choose between them, so the caller must pick one, and adding a stage needs a new field,
        /// column and property.
        /// </summary>
        [SerializeField] [Column(Name = "Pooping.ProgressPerTapBaby")]
        private float poopingProgressPerTapBaby;

        [SerializeField] [Column(Name = "Pooping.ProgressPerTapToddler")]
        private float poopingProgressPerTapToddler;

        [SerializeField] [Column(Name = "Pooping.ProgressPerTapTeen")]
        private float poopingProgressPerTapTeen;

        [SerializeField] [Column(Name = "Pooping.ProgressPerTapAdult")]
        private float poopingProgressPerTapAdult;

        /// <summary>
        /// Two independent floats; nothing here ties them together or checks that either is
        /// positive.
        /// </summary>
        [SerializeField] [Column(Name = "Pooping.ProgressDecreaseDelay")]
        private float poopingProgressDecreaseDelay;

        [SerializeField] [Column(Name = "Pooping.ProgressDecreasePerSecond")]
        private float poopingProgressDecreasePerSecond;


        /// <summary>
        /// The Eating values are ints, and the Minutes suffix only names the unit: a value of 90 is
        /// returned as 90, not as 1.5 hours or 5400 seconds.
        /// </summary>
        [SerializeField] [Column(Name = "Eating.RequestFoodIntervalMinutes")]
        private int eatingRequestFoodIntervalMinutes;

        [SerializeField] [Column(Name = "Eating.AteRequestedFoodIntervalMinutes")]
        private int eatingAteRequestedFoodIntervalMinutes;

        [SerializeField] [Column(Name = "Eating.BonusXPOnRequestedFood")]
        private int eatingBonusXPOnRequestedFood;

        /// <summary>
        /// Int count of levels; how it is applied to a level is left to the caller.
        /// </summary>
        [SerializeField] [Column(Name = "Eating.RequestFoodXLevelsAbove")]
        private int eatingRequestFoodXLevelsAbove;


        /// <summary>
        /// A float threshold next to an int diamond cost; the two are returned separately and never
        /// combined here.
        /// </summary>
        [SerializeField] [Column(Name = "Sleeping.AllowBuyingEnergyWhenBelow")]
        private float sleepingAllowBuyingEnergyWhenBelow;

        [SerializeField] [Column(Name = "Sleeping.DiamondsEnergyBuyCost")]
        private int sleepingDiamondsEnergyBuyCost;


        /// <summary>
        /// Float hours, while the two subscriber values below are ints, one of them in minutes. A
        /// caller that compares them must convert units itself, for example 1.5 hours against a
        /// cooldown of 90 minutes.
        /// </summary>
        [SerializeField] [Column(Name = "Gift.TimeBetweenGiftsInHours")]
        private float giftTimeBetweenGiftsInHours;

        [SerializeField] [Column(Name = "Gift.SubscriberGiftsPerDay")]
        private int giftSubscriberGiftsPerDay;

        [SerializeField] [Column(Name = "Gift.SubscriberCooldownInMinutes")]
        private int giftSubscriberCooldownInMinutes;

        /// <summary>
        /// Three fixed bracket fields rather than an array, so a fourth bracket needs its own
        /// field, column and property.
        /// </summary>
        [SerializeField] [Column(Name = "Gift.CoinsPerGiftBracket1")]
        private int giftCoinsPerGiftBracket1;

        [SerializeField] [Column(Name = "Gift.CoinsPerGiftBracket2")]
        private int giftCoinsPerGiftBracket2;

        [SerializeField] [Column(Name = "Gift.CoinsPerGiftBracket3")]
        private int giftCoinsPerGiftBracket3;


        /// <summary>
        /// All three increments are floats, so fractional amounts survive; the record does not
        /// clamp them.
        /// </summary>
        [SerializeField] [Column(Name = "Happiness.IncreasePerTap")]
        private float happinessIncreasePerTap;

        [SerializeField] [Column(Name = "Happiness.IncreasePerMinigamePlayed")]
        private float happinessIncreasePerMinigamePlayed;

        [SerializeField] [Column(Name = "Happiness.IncreasePerRubSecond")]
        private float happinessIncreasePerRubSecond;


        /// <summary>
        /// A single float threshold; nothing here states or enforces its range.
        /// </summary>
        [SerializeField] [Column(Name = "Telegraphing.Threshold")]
        private float telegraphingThreshold;


        /// <summary>
        /// A float rate. In C#, multiplying an int diamond amount by it yields a float, so any
        /// caller that needs whole coins must round.
        /// </summary>
        [SerializeField] [Column(Name = "CurrencyConversion.DiamondToCoin")]
        private float currencyConversionDiamondToCoin;


        /// <summary>
        /// A float refill level alongside an int continue price in diamonds.
        /// </summary>
        [SerializeField] [Column(Name = "Minigames.SleepinessAdRefillLevel")]
        private float minigamesSleepinessAdRefillLevel;

        [SerializeField] [Column(Name = "Minigames.ContinuePriceDiamonds")]
        private int minigamesContinuePriceDiamonds;


        /// <summary>
        /// The notification values are all floats: two durations in hours and four thresholds. None
        /// is bounded or converted here.
        /// </summary>
        [SerializeField] [Column(Name = "Notifications.ComeBackDurationInHours")]
        private float notificationsComeBackDurationInHours;

        [SerializeField] [Column(Name = "Notifications.HungerThreshold")]
        private float notificationsHungerThreshold;

        [SerializeField] [Column(Name = "Notifications.SleepThreshold")]
        private float notificationsSleepThreshold;

        [SerializeField] [Column(Name = "Notifications.UrgencyThreshold")]
        private float notificationsUrgencyThreshold;

        [SerializeField] [Column(Name = "Notifications.HappinessThreshold")]
        private float notificationsHappinessThreshold;

        [SerializeField] [Column(Name = "Notifications.DailyChallengeWarningInHours")]
        private float notificationsDailyChallengeWarningInHours;


        /// <summary>
        /// StarterPack and Subscription each use the same three int columns. ShowPerHours is an
        /// int, so an interval such as half an hour cannot be held.
        /// </summary>
        [SerializeField] [Column(Name = "StarterPack.ShowFromLevel")]
        private int starterPackShowFromLevel;

        [SerializeField] [Column(Name = "StarterPack.MaxDaysShown")]
        private int starterPackMaxDaysShown;

        [SerializeField] [Column(Name = "StarterPack.ShowPerHours")]
        private int starterPackShowPerHours;


        [SerializeField] [Column(Name = "Subscription.ShowFromLevel")]
        private int subscriptionShowFromLevel;

        [SerializeField] [Column(Name = "Subscription.MaxDaysShown")]
        private int subscriptionMaxDaysShown;

        [SerializeField] [Column(Name = "Subscription.ShowPerHours")]
        private int subscriptionShowPerHours;


        /// <summary>
        /// The base cost and the round targets are ints, while the two cost factors are floats. Any
        /// product of a factor and a cost is a float and must be rounded by the caller, since
        /// nothing here computes it.
        /// </summary>
        [SerializeField] [Column(Name = "SkipRequirements.BaseSkipCost")]
        private int skipRequirementsBaseSkipCost;

        [SerializeField] [Column(Name = "SkipRequirements.FoodCostFactor")]
        private float skipRequirementsFoodCostFactor;

        [SerializeField] [Column(Name = "SkipRequirements.TownItemCostFactor")]
        private float skipRequirementsTownItemCostFactor;

        [SerializeField] [Column(Name = "SkipRequirements.FoodRoundTarget")]
        private int skipRequirementsFoodRoundTarget;

        [SerializeField] [Column(Name = "SkipRequirements.TownItemRoundTarget")]
        private int skipRequirementsTownItemRoundTarget;


        /// <summary>
        /// Two float thresholds and an int popup maximum; the record does not check that the teen
        /// threshold is below the adult one.
        /// </summary>
        [SerializeField] [Column(Name = "Onboarding.EvolutionTeenThreshold")]
        private float onboardingEvolutionTeenThreshold;

        [SerializeField] [Column(Name = "Onboarding.EvolutionAdultThreshold")]
        private float onboardingEvolutionAdultThreshold;

        [SerializeField] [Column(Name = "Onboarding.EvolutionShowPopupMaximum")]
        private int onboardingEvolutionShowPopupMaximum;


        /// <summary>
        /// The three Tamatown timings are ints with no unit in their column names; the fraction
        /// below them is the only float in this group.
        /// </summary>
        [SerializeField] [Column(Name = "Tamatown.TimeBeforeShowingThoughts")]
        private int tamatownTimeBeforeShowingThoughts;

        [SerializeField] [Column(Name = "Tamatown.TimeBetweenThoughts")]
        private int tamatownTimeBetweenThoughts;

        [SerializeField] [Column(Name = "Tamatown.ThoughtShowDuration")]
        private int tamatownThoughtShowDuration;

        [SerializeField] [Column(Name = "Tamatown.MainTamaThoughtFraction")]
        private float tamatownMainTamaThoughtFraction;

        [SerializeField] [Column(Name = "Tamatown.ItemThoughtAvailableWithinXLevels")]
        private int tamatownItemThoughtAvailableWithinXLevels;


        /// <summary>
        /// Int coin amount; like every numeric field, it is 0 in a freshly constructed record until
        /// serialized data is written in.
        /// </summary>
        [SerializeField] [Column(Name = "PageReward.SubstituteCoinsForCostume")]
        private int pageRewardSubstituteCoinsForCostume;


        /// <summary>
        /// The only Column Name here with three dotted parts; this class treats it like any other
        /// string.
        /// </summary>
        [SerializeField] [Column(Name = "ArcadeWindow.NewMinigame.WigglePlaycount")]
        private int arcadeWindowNewMinigameWigglePlaycount;


        /// <summary>
        /// Kept as a raw string, the only non-numeric column. Nothing here parses it, so format and
        /// failure handling fall to whoever reads it, and it is null in a freshly constructed
        /// record.
        /// </summary>
        [SerializeField] [Column(Name = "Christmas2018.EndDate")]
        private string christmas2018EndDate;

        #endregion


        #region Properties

        /// <summary>
        /// Every property is a getter with no setter, and the backing fields are private, so code
        /// outside the class cannot change a value at run time; only serialization writes them.
        /// </summary>
        public float HintsShowInterval
        {
            get { return hintsShowInterval; }
        }

        public float HintsShowDuration
        {
            get { return hintsShowDuration; }
        }

        public float HintsMaximumHungerValue
        {
            get { return hintsMaximumHungerValue; }
        }

        public float HintsChanceExponent
        {
            get { return hintsChanceExponent; }
        }

        public float HintsConsistencyDuration
        {
            get { return hintsConsistencyDuration; }
        }

        public float DroppingsRespawnDuration
        {
            get { return droppingsRespawnDuration; }
        }

        public int EggOpeningXPGain
        {
            get { return eggOpeningXPGain; }
        }

        /// <summary>
        /// Each per-stage getter returns its own field unchanged; there is no single lookup by
        /// stage.
        /// </summary>
        public float PoopingProgressPerTapBaby
        {
            get { return poopingProgressPerTapBaby; }
        }

        public float PoopingProgressPerTapToddler
        {
            get { return poopingProgressPerTapToddler; }
        }

        public float PoopingProgressPerTapTeen
        {
            get { return poopingProgressPerTapTeen; }
        }

        public float PoopingProgressPerTapAdult
        {
            get { return poopingProgressPerTapAdult; }
        }

        public float PoopingProgressDecreaseDelay
        {
            get { return poopingProgressDecreaseDelay; }
        }

        public float PoopingProgressDecreasePerSecond
        {
            get { return poopingProgressDecreasePerSecond; }
        }

        /// <summary>
        /// Whole minutes as stored; callers build any TimeSpan or seconds value themselves.
        /// </summary>
        public int EatingRequestFoodIntervalMinutes
        {
            get { return eatingRequestFoodIntervalMinutes; }
        }

        public int EatingAteRequestedFoodIntervalMinutes
        {
            get { return eatingAteRequestedFoodIntervalMinutes; }
        }

        public int EatingBonusXPOnRequestedFood
        {
            get { return eatingBonusXPOnRequestedFood; }
        }

        public int EatingRequestFoodXLevelsAbove
        {
            get { return eatingRequestFoodXLevelsAbove; }
        }

        public float SleepingAllowBuyingEnergyWhenBelow
        {
            get { return sleepingAllowBuyingEnergyWhenBelow; }
        }

        public int SleepingDiamondsEnergyBuyCost
        {
            get { return sleepingDiamondsEnergyBuyCost; }
        }

        /// <summary>
        /// Returns hours as a float; no conversion to seconds or TimeSpan is done.
        /// </summary>
        public float GiftTimeBetweenGiftsInHours
        {
            get { return giftTimeBetweenGiftsInHours; }
        }

        public int GiftSubscriberGiftsPerDay
        {
            get { return giftSubscriberGiftsPerDay; }
        }

        public int GiftSubscriberCooldownInMinutes
        {
            get { return giftSubscriberCooldownInMinutes; }
        }

        public int GiftCoinsPerGiftBracket1
        {
            get { return giftCoinsPerGiftBracket1; }
        }

        public int GiftCoinsPerGiftBracket2
        {
            get { return giftCoinsPerGiftBracket2; }
        }

        public int GiftCoinsPerGiftBracket3
        {
            get { return giftCoinsPerGiftBracket3; }
        }

        public float HappinessIncreasePerTap
        {
            get { return happinessIncreasePerTap; }
        }

        public float HappinessIncreasePerMinigamePlayed
        {
            get { return happinessIncreasePerMinigamePlayed; }
        }

        public float HappinessIncreasePerRubSecond
        {
            get { return happinessIncreasePerRubSecond; }
        }

        public float TelegraphingThreshold
        {
            get { return telegraphingThreshold; }
        }

        /// <summary>
        /// Returns the raw conversion rate, not a computed coin amount.
        /// </summary>
        public float CurrencyConversionDiamondToCoin
        {
            get { return currencyConversionDiamondToCoin; }
        }

        public float MinigamesSleepinessAdRefillLevel
        {
            get { return minigamesSleepinessAdRefillLevel; }
        }

        public int MinigamesContinuePriceDiamonds
        {
            get { return minigamesContinuePriceDiamonds; }
        }

        public float NotificationsComeBackDurationInHours
        {
            get { return notificationsComeBackDurationInHours; }
        }

        public float NotificationsHungerThreshold
        {
            get { return notificationsHungerThreshold; }
        }

        public float NotificationsSleepThreshold
        {
            get { return notificationsSleepThreshold; }
        }

        public float NotificationsUrgencyThreshold
        {
            get { return notificationsUrgencyThreshold; }
        }

        public float NotificationsHappinessThreshold
        {
            get { return notificationsHappinessThreshold; }
        }

        public float NotificationsDailyChallengeWarningInHours
        {
            get { return notificationsDailyChallengeWarningInHours; }
        }

        public int StarterPackShowFromLevel
        {
            get { return starterPackShowFromLevel; }
        }

        public int StarterPackMaxDaysShown
        {
            get { return starterPackMaxDaysShown; }
        }

        public int StarterPackShowPerHours
        {
            get { return starterPackShowPerHours; }
        }

        public int SubscriptionShowFromLevel
        {
            get { return subscriptionShowFromLevel; }
        }

        public int SubscriptionMaxDaysShown
        {
            get { return subscriptionMaxDaysShown; }
        }

        public int SubscriptionShowPerHours
        {
            get { return subscriptionShowPerHours; }
        }

        /// <summary>
        /// An int base cost, kept separate from the float factors below; no combined skip cost is
        /// computed in this record.
        /// </summary>
        public int SkipRequirementsBaseSkipCost
        {
            get { return skipRequirementsBaseSkipCost; }
        }

        public float SkipRequirementsFoodCostFactor
        {
            get { return skipRequirementsFoodCostFactor; }
        }

        public float SkipRequirementsTownItemCostFactor
        {
            get { return skipRequirementsTownItemCostFactor; }
        }

        public int SkipRequirementsFoodRoundTarget
        {
            get { return skipRequirementsFoodRoundTarget; }
        }

        public int SkipRequirementsTownItemRoundTarget
        {
            get { return skipRequirementsTownItemRoundTarget; }
        }

        public float OnboardingEvolutionTeenThreshold
        {
            get { return onboardingEvolutionTeenThreshold; }
        }

        public float OnboardingEvolutionAdultThreshold
        {
            get { return onboardingEvolutionAdultThreshold; }
        }

        public int OnboardingEvolutionShowPopupMaximum
        {
            get { return onboardingEvolutionShowPopupMaximum; }
        }

        public int TamatownTimeBeforeShowingThoughts
        {
            get { return tamatownTimeBeforeShowingThoughts; }
        }

        public int TamatownTimeBetweenThoughts
        {
            get { return tamatownTimeBetweenThoughts; }
        }

        public int TamatownThoughtShowDuration
        {
            get { return tamatownThoughtShowDuration; }
        }

        public float TamatownMainTamaThoughtFraction
        {
            get { return tamatownMainTamaThoughtFraction; }
        }

        public int TamatownItemThoughtAvailableWithinXLevels
        {
            get { return tamatownItemThoughtAvailableWithinXLevels; }
        }

        public int PageRewardSubstituteCoinsForCostume
        {
            get { return pageRewardSubstituteCoinsForCostume; }
        }

        public int ArcadeWindowNewMinigameWigglePlaycount
        {
            get { return arcadeWindowNewMinigameWigglePlaycount; }
        }

        /// <summary>
        /// Returns the stored string as is, with no parsing, trimming or default value.
        /// </summary>
        public string Christmas2018EndDate
        {
            get { return christmas2018EndDate; }
        }

        #endregion
    }

}
