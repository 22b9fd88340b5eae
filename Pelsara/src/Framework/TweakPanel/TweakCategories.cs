/*
 * String constants for tweak panel category names; as const, their values are baked into callers
 * at compile time.
 */
namespace Pelsara.Framework.TweakPanel {
  public static class TweakCategories {
    public const string STATS = "Stats";
    public const string CHEATS = "Cheats";
    public const string OBJECTIVES = "Objectives";
    public const string MOMENTS = "Moments";
    public const string ADS = "Ads";
    public const string TUTORIALS = "Tutorials";
    public const string ACHIEVEMENTS = "Achievements";
  }
}
