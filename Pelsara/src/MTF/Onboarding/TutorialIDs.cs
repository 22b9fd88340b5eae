/*
 * Asset-backed enum of the tutorial IDs, with a lookup by guid typed to TutorialID and a helper
 * that writes every tutorial's completion state as text into a dictionary.
 */
using System.Collections.Generic;
using System.Text;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Onboarding
{
    [CreateAssetMenu(fileName = "TutorialIDs", menuName = "Database/TutorialIDs")]
    public class TutorialIDs : Enum<TutorialID>
    {
        /// <summary>
        /// Hides the base lookup; the cast throws InvalidCastException if the item found is not a
        /// TutorialID.
        /// </summary>
        public new TutorialID GetEnumItem(string guid) { return (TutorialID)base.GetEnumItem(guid); }

        /// <summary>
        /// Writes one "Name: IsComplete" line per tutorial under the "Tutorials" key;
        /// Dictionary.Add throws ArgumentException if that key already exists, so call it once per
        /// dictionary.
        /// </summary>
        public static void AddCustomData(Dictionary<string, string> customData)
        {
            StringBuilder sb = new StringBuilder();

            for (var i = 0; i < TutorialIDs.Values.Count; i++)
            {
                TutorialID tutorialID = TutorialIDs.Values[i];
                sb.AppendLine(string.Format("{0}: {1}", tutorialID.Name, tutorialID.IsComplete));
            }

            customData.Add("Tutorials", sb.ToString());
        }
    }
}
