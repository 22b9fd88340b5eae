/*
 * Names the SnapshotSize preset each kind of snapshot uses, so callers ask for a size by purpose;
 * several purposes share a preset, such as Medium for dishes, products and environment buttons.
 */
namespace Pelsara.MTF.Snapshots
{
    public static class SnapshotSizes
    {
        public static readonly SnapshotSize IngredientQualityType = SnapshotSize.Medium;
        public static readonly SnapshotSize IngredientQualityTypeIcon = SnapshotSize.Tiny;
        public static readonly SnapshotSize RewardBoxVisual = SnapshotSize.Large;
        public static readonly SnapshotSize Utensil = SnapshotSize.Large;
        public static readonly SnapshotSize DishIcon = SnapshotSize.Medium;
        public static readonly SnapshotSize ProductIcon = SnapshotSize.Medium;
        public static readonly SnapshotSize Package = SnapshotSize.Large;
        public static readonly SnapshotSize DishPresentation = SnapshotSize.Large;
        public static readonly SnapshotSize EnvironmentButton = SnapshotSize.Medium;
    }
}
