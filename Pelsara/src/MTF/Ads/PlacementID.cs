using System;
using UnityEngine;

namespace Pelsara.MTF.Ads
{
    /// <summary>
    /// An ad placement, by the name it has in the ad network's dashboard.
    /// </summary>
    [Serializable]
    public class PlacementID
    {
        [SerializeField]
        private string id;

        public PlacementID()
        {
        }

        public PlacementID(string id)
        {
            this.id = id;
        }

        public string ID => id;
    }
}
