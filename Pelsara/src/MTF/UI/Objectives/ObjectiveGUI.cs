/*
 * Fills an objective row from an Objective: the description, a localized progress string built
 * from the current and required counts, the fill image set from Progress, and a checkbox that is
 * enabled only when the objective is complete.
 */
using Pelsara.Localizations;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Objectives
{
	public class ObjectiveGUI : MonoBehaviour, IItemGUI<Objective>
	{
		[SerializeField]
		private StyledText descriptionText;

		[SerializeField]
		private StyledText progressText;

		[SerializeField]
		private Image progressFillImage;

		[SerializeField]
		private Image checkboxImage;

		public void Initialize(Objective targetItem)
		{
			descriptionText.Text = targetItem.Description;
			progressText.Text = LocalizationKeys.CareerPathsProgressText.FormatLocalized(targetItem.CurrentCount, targetItem.RequiredCount);
			progressFillImage.fillAmount = targetItem.Progress;
			checkboxImage.enabled = targetItem.IsComplete;
		}
	}
}
