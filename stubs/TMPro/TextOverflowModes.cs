// Stand-in for TextMesh Pro's TMPro.TextOverflowModes (outside library: not rebuilt).
namespace TMPro
{
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate }
}
