using System;

namespace Pelsara.MTF.CrossPromotion
{
	/// <summary>
	/// Store links for cross promotion kept in the BuildEnvironment; the game reads none of them yet.
	/// </summary>
	[Serializable]
	public class CrossPromotionStoreUrls
	{
	}
}
