/*
 * Describes one evolution phase as an enum item: localized names, the evolution sequence prefab,
 * the link to the next phase and the time needed to reach it. The time comes from the phase's
 * sheet record and grows with the player's evolution count for the phase, up to a maximum. Static
 * properties look up the phase list and the named phases in the enum registry by fixed keys on
 * first use and cache them. GetTamagotchiInPhase lists the tamagotchis assigned to this phase,
 * caching the list during play.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pelsara.Framework.Enums;
using Pelsara.MTF.General;
using UnityEngine;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.Localizations;

namespace Pelsara.MTF.Gameplay.Evolution
{
    public class EvolutionPhaseID : EnumItem
    {
        [SerializeField]
        [LocalizationKey]
        private string displayNameKey;

        [SerializeField]
        [LocalizationKey]
        private string singularDisplayNameKey;

        [SerializeField]
        private GameObject evolutionSequencePrefab = null;

        [NonSerialized]
        private EvolutionPhasesRecord record = null;

        /// <summary>
        /// The cached record is replaced on every access while SheetDownloader.HasDownloadedSheets
        /// is true, so downloaded sheet values take effect.
        /// </summary>
        private EvolutionPhasesRecord Record
        {
            get
            {
                if (record == null || SheetDownloader.HasDownloadedSheets)
                    record = EvolutionPhasesSheet.Instance[this];
                return record;
            }
        }

        [SerializeField]
        private EvolutionPhaseID nextEvolutionPhaseID = null;

        [SerializeField]
        [LocalizationKey]
        private string evolutionMessageKey;

        public string DisplayName { get { return Pelsara.Localizations.Localization.Localize(displayNameKey); } }
        public string SingularDisplayName { get { return Pelsara.Localizations.Localization.Localize(singularDisplayNameKey); } }
        public GameObject EvolutionSequencePrefab { get { return evolutionSequencePrefab; } }
        public EvolutionPhaseID NextEvolutionPhaseID { get { return nextEvolutionPhaseID; } }
        public LocalizationKey EvolutionMessageKey { get { return (LocalizationKey)evolutionMessageKey; } }
        public bool IsEgg { get { return this == Egg; } }

        public TimeSpan TimeSpanRequired
        {
            get
            {
                // Hours equal start plus increase times completed evolutions, capped at the
                // maximum. For example, start 24, increase 6 and 3 completions give 42, which a
                // maximum of 36 cuts to 36 hours.
                float totalHours = Record.TimeRequiredStart +
                                   Record.TimeRequiredIncrease*Singleton<PlayerData>.Instance.GetEvolutionCompleteCount(this);
                return TimeSpan.FromHours(Mathf.Min(Record.TimeRequiredMax, totalHours));
            }
        }

        public TamagotchiID DefaultEvolutionTarget { get { return EvolutionPhasesSheet.GetDefaultEvolution(this); } }

        private ReadOnlyCollection<TamagotchiID> tamagotchiInPhaseCache;

        public ReadOnlyCollection<TamagotchiID> GetTamagotchiInPhase()
        {
            // The cache is used only in play mode. Outside play mode the list is rebuilt on every
            // call and includes disabled tamagotchis.
            if (Application.isPlaying && tamagotchiInPhaseCache != null)
                return tamagotchiInPhaseCache;

            List<TamagotchiID> tamagotchisInPhase = new List<TamagotchiID>();
            for (int i = 0; i < Enum<TamagotchiID>.Values.Count; ++i)
                if (Enum<TamagotchiID>.Values[i].EvolutionPhaseID == this)
                    if (!Application.isPlaying || !Enum<TamagotchiID>.Values[i].IsDisabled)
                        tamagotchisInPhase.Add(Enum<TamagotchiID>.Values[i]);

            tamagotchiInPhaseCache = tamagotchisInPhase.AsReadOnly();
            return tamagotchiInPhaseCache;
        }

        private static EvolutionPhaseIDs values;

        public static EvolutionPhaseIDs Values
        {
            get
            {
                // Fetched from the registry on first access and kept. A null result is fetched
                // again on later accesses.
                if (values == null) values = (EvolutionPhaseIDs)EnumRegistry.GetEnum("9e7c50c8bbdae444db6bb6837bf8dff2");
                return values;
            }
        }

        private static EvolutionPhaseID egg;

        public static EvolutionPhaseID Egg
        {
            get
            {
                // Looked up only once the phase list exists. Until then this stays null and is
                // retried on later accesses; the same holds for the phases below.
                if (egg == null && Values != null) egg = (EvolutionPhaseID)Values.GetEnumItem("f05988dbb604ade43b8c33b487b725c8");
                return egg;
            }
        }

        private static EvolutionPhaseID baby;

        public static EvolutionPhaseID Baby
        {
            get
            {
                if (baby == null && Values != null) baby = (EvolutionPhaseID)Values.GetEnumItem("9920f43061cbe9049a04deb6dd33e0f9");
                return baby;
            }
        }

        private static EvolutionPhaseID toddler;

        public static EvolutionPhaseID Toddler
        {
            get
            {
                if (toddler == null && Values != null) toddler = (EvolutionPhaseID)Values.GetEnumItem("157d861fda988ff46b3c85687c51f60e");
                return toddler;
            }
        }

        private static EvolutionPhaseID teen;

        public static EvolutionPhaseID Teen
        {
            get
            {
                if (teen == null && Values != null) teen = (EvolutionPhaseID)Values.GetEnumItem("007ff94dfbbee4046bc2b49fa6de551a");
                return teen;
            }
        }

        private static EvolutionPhaseID adult;

        public static EvolutionPhaseID Adult
        {
            get
            {
                if (adult == null && Values != null) adult = (EvolutionPhaseID)Values.GetEnumItem("57e35c3a5b0681e41af18486feb845df");
                return adult;
            }
        }
    }
}
