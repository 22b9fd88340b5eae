/*
 * Career-path objective that is met while the active tamagotchi wears one particular costume item.
 * Progress is binary: CurrentCount is 1 when the worn costume equals the stored item and 0
 * otherwise, against a RequiredCount of 1. Every costume change reports progress so the count is
 * read again. The cheat completes the objective by dressing the tamagotchi, and clicking its
 * thought opens the clothing shop on that costume.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Tools.TypesToEnums;
using Pelsara.MTF.UI.FashionStore;
using Pelsara.MTF.UI.Onboarding;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
    [EnumItem("CostumeItem")]
    public class CostumeItemObjective : Objective, IOnThoughtClickable
    {
        [SerializeField]
        private CostumeItem costumeItem;

		public CostumeItemObjective (ObjectiveRecord record) 
            : base(record)
        {
			costumeItem = record.CostumeItem;
		}

        public CostumeItem CostumeItem => costumeItem;

        /// <summary>
        /// Read live on every access rather than counted, so changing to another costume makes it
        /// return 0 again.
        /// </summary>
        public override int CurrentCount => ActiveTamagotchi.Instance.CostumeItem == costumeItem? 1 : 0;

        public override int RequiredCount => 1;

        public override string Description => LocalizationKeys.CareerPathsOutfitWorn.FormatLocalized(costumeItem.DisplayName);

        public override string AnalyticsName => nameof(CostumeItemObjective) + "-" + costumeItem.Name;

        public override ILoadableTexture GUITexture => costumeItem.GUITexture;

		protected override void SubscribeToEvents ()
		{
			Events.Game.Tamagotchi.OnActiveTamaCostumeChanged += OnActiveTamaCostumeChanged;
		}

		protected override void UnsubscribeFromEvents ()
		{
			Events.Game.Tamagotchi.OnActiveTamaCostumeChanged -= OnActiveTamaCostumeChanged;
		}

		private void OnActiveTamaCostumeChanged (CostumeItem from, CostumeItem to)
		{
		    // The from and to costumes are ignored because CurrentCount reads the current costume
		    // itself.
		    ReportProgress();
		}

        protected override void CheatComplete ()
        {
            ActiveTamagotchi.Instance.SetCostume(costumeItem);
        }

        public void OnThoughtClicked ()
        {
            if (costumeItem == null)
                return;
            
            SingletonBehaviour<ClothingShopWindow>.Instance.OpenWithCostume(ActiveTamagotchi.Instance.TamagotchiID, costumeItem);
        }
    }
}
