using UnityEngine;
using Pelsara.Framework.Sheets;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// The slots of the video gift wheel; a spin draws one by its chance.
	/// </summary>
	[CreateAssetMenu(menuName = "Sheets/VideoGiftRewardsSheet", fileName = "VideoGiftRewardsSheet")]
	public class VideoGiftRewardsSheet : Sheet<VideoGiftRewardsRecord>
	{
		private static VideoGiftRewardsSheet instance;

		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; } }
		public override string WorksheetName { get { return "VideoGiftRewards"; } }
		public override bool IsTransposed { get { return false; } }

		public static VideoGiftRewardsSheet Instance
		{
			get
			{
				if (instance == null)
					instance = Resources.Load<VideoGiftRewardsSheet>(typeof(VideoGiftRewardsSheet).Name);
				return instance;
			}
		}

		/// <summary>
		/// Draws a slot with a chance in proportion to its weight, e.g. weights 3 and 1 give the
		/// first slot three spins out of four.
		/// </summary>
		public VideoGiftRewardsRecord PickRandom()
		{
			float total = 0f;
			for (int i = 0; i < Count; i++)
				total += this[i].Chance;

			float pick = Random.value * total;
			for (int i = 0; i < Count; i++)
			{
				pick -= this[i].Chance;
				if (pick < 0f)
					return this[i];
			}

			return this[Count - 1];
		}
	}
}
