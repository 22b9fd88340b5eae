using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    /// <summary>
    /// The onboarding's age choice: a year button saves the player's birth year.
    /// </summary>
    public class SelectAgeWindow : MonoBehaviour
    {
        /// <summary>
        /// A year button's click, given its year.
        /// </summary>
        public void OnBirthYearButtonClicked(int birthYear)
        {
            PlayerData.Instance.SetBirthYear(birthYear);
        }
    }
}
