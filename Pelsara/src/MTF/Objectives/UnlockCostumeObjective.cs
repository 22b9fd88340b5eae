using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Player;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// Met once the costume is unlocked; progress is read from the costume's lock, which opens as pets unlock and
	/// album pages complete.
	/// </summary>
	[EnumItem("UnlockCostume")]
	public class UnlockCostumeObjective : Objective
	{
		[SerializeField]
		private CostumeItem costumeItem;

		public UnlockCostumeObjective(ObjectiveRecord record)
			: base(record)
		{
			costumeItem = record.CostumeItem;
		}

		public override int CurrentCount => costumeItem.IsLocked ? 0 : 1;
		public override int RequiredCount => 1;
		public override ILoadableTexture GUITexture => costumeItem.GUITexture;
		public override string AnalyticsName => nameof(UnlockCostumeObjective) + "-" + costumeItem.Name;

		protected override void SubscribeToEvents()
		{
			Events.Game.Tamagotchi.OnNewUnlocked += OnTamagotchiUnlocked;
			Events.Game.MemorableMoments.OnCompleted += OnMemorableMomentCompleted;
		}

		protected override void UnsubscribeFromEvents()
		{
			Events.Game.Tamagotchi.OnNewUnlocked -= OnTamagotchiUnlocked;
			Events.Game.MemorableMoments.OnCompleted -= OnMemorableMomentCompleted;
		}

		private void OnTamagotchiUnlocked(TamagotchiID tamagotchiID)
		{
			ReportProgress();
		}

		private void OnMemorableMomentCompleted(MemorableMoment moment)
		{
			ReportProgress();
		}

		/// <summary>
		/// Unlocks the costume as a purchase would.
		/// </summary>
		protected override void CheatComplete()
		{
			if (costumeItem.IsLocked && !PlayerData.Instance.IsPurchaseUnlocked(costumeItem))
				PlayerData.Instance.PurchaseUnlock(costumeItem);
		}
	}
}
