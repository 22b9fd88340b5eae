/*
 * A placement for rewarded videos, handed to the SDK by its ID string; ChristmasGift is a
 * ready-made one.
 */
using System;

namespace Pelsara.MTF.Ads
{
    [Serializable]
    public class RewardedVideoPlacementID : PlacementID
    {
        public static readonly RewardedVideoPlacementID ChristmasGift = new RewardedVideoPlacementID("ChristmasGift");

        public RewardedVideoPlacementID()
        {
        }

        public RewardedVideoPlacementID(string id) : base(id)
        {
        }
    }
}
