/*
 * Keeps a serialized background color and applies it to the ProgressBar instance held by the
 * SubPrefab base. The color is applied on instantiation, on inspector validation when
 * ValidationUtility allows object changes, and whenever SetBackgroundColor is called.
 */
namespace Pelsara.MTF.UI.Generic
{
    using Framework.SubPrefab;
    using UI;
    using UnityEngine;
    using Tools;
    using General;

    public class ProgressBarSubPrefab : SubPrefab<ProgressBar>
    {
        [SerializeField]
        private Color backgroundColor = ColorUtility.FromHexColorRGBA(0x8239EBFF);

        protected override void OnInstantiate()
        {
            UpdateInstanceValues();
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            
            if (!ValidationUtility.CanChangeObjects) return;

            UpdateInstanceValues();
        }

        /// <summary>
        /// Does nothing while no instance exists; the color stays in the field and is applied on
        /// the next call.
        /// </summary>
        private void UpdateInstanceValues()
        {
            if (Instance == null)
            {
                return;
            }

            Instance.SetBackgroundColor(backgroundColor);
        }

        public void SetBackgroundColor(Color backgroundColor)
        {
            // The field is stored before applying, so a later OnInstantiate or OnValidate
            // reapplies the same color.
            this.backgroundColor = backgroundColor;
            UpdateInstanceValues();
        }
    }
}
