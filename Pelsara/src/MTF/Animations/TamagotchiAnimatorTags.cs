/*
 * Holds the two animator tag names, lowercase "idle" and "main", each wrapped once as a static
 * read-only object.
 */
namespace Pelsara.MTF.Animations
{
	public static class TamagotchiAnimatorTags
	{
		public static readonly TamagotchiAnimatorTag Idle = new TamagotchiAnimatorTag("idle");
		public static readonly TamagotchiAnimatorTag Main = new TamagotchiAnimatorTag("main");
	}
}
