/*
 * Defines a memorable moment that is tied to one career path. Its incomplete-state texture and
 * undiscovered-state description both come from that path. Editor validation checks that the path
 * is set and belongs to the same tamagotchi as the moment.
 */
using Pelsara.MTF.CareerPaths;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Enums;
using UnityEngine;
using Pelsara.Localizations;

namespace Pelsara.MTF.Memories
{
	public class CareerMemorableMoment : MemorableMoment
	{
		[SerializeField]
		private CareerPath careerPath = default;


		public CareerPath CareerPath => careerPath;

		public bool IsValid(CareerPath careerPath)
		{
			// Reference equality, so it's true only for the same CareerPath instance.
			return this.careerPath == careerPath;
		}

		public override ILoadableTexture IncompleteTexture
		{
			get
			{
				return careerPath.CostumeItem.GUITexture;
			}
		}

		public override string NotDiscoveredDescription
		{
			get
			{
				// Puts the career's display name into the localized template.
				return LocalizationKeys.EvolutionTreeCompleteCareerToGetMoment.FormatLocalized(careerPath.DisplayName);
			}
		}

		public override void OnValidate()
		{
			base.OnValidate();

			if (careerPath == null)
			{
				Debug.LogError("Career moment not specified", this);
				return;
			}

			// The career path must list the same tamagotchi as this moment, or an error is logged.
			if (tamagotchiID != careerPath.TamagotchiID)
			{
				Debug.LogErrorFormat(this, "Career moment specifies career '{0}' that is not available for tamagotchi '{1}'", careerPath, tamagotchiID);
				return;
			}
		}
	}
}
