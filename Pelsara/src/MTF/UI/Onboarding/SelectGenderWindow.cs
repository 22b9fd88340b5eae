using Pelsara.MTF.Player;
using UnityEngine;
using UnityEngine.Analytics;

namespace Pelsara.MTF.UI.Onboarding
{
    /// <summary>
    /// The onboarding's gender choice: a gender button saves the player's gender.
    /// </summary>
    public class SelectGenderWindow : MonoBehaviour
    {
        /// <summary>
        /// A gender button's click, given its Gender as a number (a button passes no enum).
        /// </summary>
        public void OnGenderButtonClicked(int gender)
        {
            PlayerData.Instance.SetGender((Gender)gender);
        }
    }
}
