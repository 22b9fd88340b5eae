using Pelsara.Activities.Eating;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Activities.Eating
{
    /// <summary>
    /// The plate controls of the dinner room: buttons that turn the row of plates, and lookups of
    /// the plate in the middle and of the plate holding a food.
    /// </summary>
    public class PlateGUIs : MonoBehaviour
    {
        [SerializeField]
        private GenericButtonSubprefab previousPlateButton = null;
        [SerializeField]
        private GenericButtonSubprefab nextPlateButton = null;

        private void Awake()
        {
            previousPlateButton.OnClickEvent += OnClickPrevious;
            nextPlateButton.OnClickEvent += OnClickNext;
        }

        private void OnDestroy()
        {
            previousPlateButton.OnClickEvent -= OnClickPrevious;
            nextPlateButton.OnClickEvent -= OnClickNext;
        }

        private static void OnClickPrevious()
        {
            SingletonBehaviour<EatingArea>.Instance.GoToPreviousPlate();
        }

        private static void OnClickNext()
        {
            SingletonBehaviour<EatingArea>.Instance.GoToNextPlate();
        }

        /// <summary>
        /// The row keeps the owned food in its middle, so the middle plate is the one in front.
        /// </summary>
        public Transform GetCenterPlateTransform()
        {
            var plates = SingletonBehaviour<EatingArea>.Instance.FoodPlates;
            return plates.Count > 0 ? plates[plates.Count / 2].plate.transform : null;
        }

        public Transform GetPlateTransform(FoodItem foodItem)
        {
            var plates = SingletonBehaviour<EatingArea>.Instance.FoodPlates;
            for (int i = 0; i < plates.Count; i++)
            {
                if (plates[i].plate.FoodItem == foodItem)
                {
                    return plates[i].plate.transform;
                }
            }

            return null;
        }
    }
}
