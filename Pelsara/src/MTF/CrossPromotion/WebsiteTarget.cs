 /*
  * Social media targets for cross-promotion links: Twitter or Instagram.
  */
 namespace Pelsara.MTF.CrossPromotion {
	 public enum WebsiteTarget {
	 	Twitter,
		Instagram
	}
}
