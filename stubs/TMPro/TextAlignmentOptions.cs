// Stand-in for TextMesh Pro's TMPro.TextAlignmentOptions (outside library: not rebuilt): a horizontal flag (left 1,
// center 2, right 4) plus a vertical one (top 256, middle 512, bottom 1024, capline 8192), as in TextMesh Pro.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260,
        Left = 513, Center = 514, Right = 516,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196
    }
}
