/*
 * Holds the ordered list of tree rewards and the shared reward entry type. GiveReward chooses an
 * icon, a description and a grant action from the item's runtime type. It passes them to the
 * reward window and then waits until that window is hidden. Currency and town item rewards are
 * handled. Any other item type throws.
 */
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Localizations;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Rewards;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018.Rewards
{
	[CreateAssetMenu(fileName = "Tree Rewards", menuName = "Pelsara/Tamagotchi/Christmas/CreateRewardTreeSO")]
	public class ChristmasGift2018RewardTree : ScriptableObject
	{
		/// <summary>
		/// Order matters: GiftRewards reads entry n-1 for gift number n.
		/// </summary>
		[Header("Rewards in order")]
		[SerializeField]
		private List<ChristmasGift2018RewardData> rewardData;

		public List<ChristmasGift2018RewardData> RewardData => rewardData;
	}
	/// <summary>
	/// An item and amount pair, serializable so it can be edited inside lists.
	/// </summary>
	[System.Serializable]
	public class ChristmasGift2018RewardData
	{
		[SerializeField]
		private EnumItem item;

		[SerializeField]
		private int amount;

		public EnumItem Item => item;

		public int Amount => amount;

		public ChristmasGift2018RewardData(EnumItem item, int amount)
		{
			this.item = item;
			this.amount = amount;
		}

		/// <summary>
		/// A coroutine: nothing happens until a caller iterates it, and it finishes only after the
		/// reward window is hidden.
		/// </summary>
		public IEnumerator GiveReward()
		{
			Debug.Log("Received reward:\n" + this);
			string description = "Unassigned description!";
			// These placeholders are replaced on every path that reaches the window, because
			// unsupported item types throw first.
			System.Action giveReward = delegate
			{
				Debug.LogError("Unassigned giveReward action!");
			};
			ILoadableTexture guiTexture;
			// Currencies are granted by adding Amount and playing the earn sound for that
			// currency.
			CurrencyID currencyId = Item as CurrencyID;
			if (currencyId != null)
			{
				guiTexture = currencyId.GUITexture;
				description = currencyId.GetLocalizedGainTextWithAmount(Amount);
				// Deferred: the currency is added only when this action is invoked, not at this
				// point.
				giveReward = delegate
				{
					Services.AudioService.PlayEarnCurrencyAudio(currencyId);
					currencyId.Add(Amount);
				};
			}
			else
			{
				// Town items ignore Amount; the grant unlocks, obtains, places and shows the item,
				// then marks its alert as seen.
				TownItem town = Item as TownItem;
				if (town != null)
				{
					guiTexture = town.GUITexture;
					description = town.DisplayName;
					giveReward = delegate
					{
						Singleton<PlayerData>.Instance.PurchaseUnlock(town);
						town.ItemInInventory.Obtain();
						PlayerData.TownItemPlacement.SetTownItem(town);
						town.TownLocationID.TownItemVisual.Show(town);
						town.ReportAlertSeen();
					};
				}
				else
					throw new System.NotImplementedException();
			}
			SingletonBehaviour<RewardWindow>.Instance.Show(guiTexture, LocalizationKeys.AdsReward.Localized, description, giveReward, null);
			// Yields the window's wait, so the coroutine continues only once the window is hidden.
			yield return SingletonBehaviour<RewardWindow>.Instance.WaitForHidden();
		}

		public override string ToString()
		{
			return "Item: " + item + " || Amount: " + amount;
		}
	}
}
