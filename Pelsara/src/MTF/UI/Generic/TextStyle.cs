/*
 * Holds a text look as a reusable asset and hands it out through read-only properties. OnEnable
 * builds tmpFontMaterial: a copy of fontMaterial when one is assigned, named after the asset, with
 * outlineWidth written into its outline shader float. The outline therefore reaches text only
 * through that copy, while HasOutline and OutlineColor report the remaining settings.
 */
using TMPro;
using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// A shared text look for StyledText: font, size, colour, wrapping, alignment and outline. When
    /// enabled it makes its own copy of the font material carrying the outline, which texts use.
    /// </summary>
    [CreateAssetMenu(menuName = "GUI/TextStyle", fileName = "TextStyle")]
    public class TextStyle : ScriptableObject
    {
        /// <summary>
        /// The shader float on the copied material that OnEnable sets from outlineWidth.
        /// </summary>
        private const string OUTLINE_WIDTH = "_OutlineWidth";

        [SerializeField]
        private TMP_FontAsset font = null;
        [SerializeField]
        private Material fontMaterial = null;
        [SerializeField]
        private float fontSize = 36;
        [SerializeField]
        private FontStyles fontStyle = FontStyles.Normal;
        [SerializeField]
        private Color color = Color.white;
        [SerializeField]
        private bool bestFit = false;
        [SerializeField]
        private float minSize = 10;
        [SerializeField]
        private float maxSize = 36;
        [SerializeField]
        private HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField]
        private VerticalWrapMode verticalOverflow = VerticalWrapMode.Overflow;
        /// <summary>
        /// A Unity TextAnchor; TextAnchorExtensions.ToTMPTextAlignmentOptions in this namespace can
        /// map it to a TextMesh Pro alignment.
        /// </summary>
        [SerializeField]
        private TextAnchor alignment = TextAnchor.MiddleCenter;
        [SerializeField]
        private float characterSpacing = 0;
        [SerializeField]
        private float lineSpacing = 0;
        /// <summary>
        /// Used only by HasOutline and OnEnable. A value of zero or less makes HasOutline false,
        /// but OnEnable still writes it to the material.
        /// </summary>
        [SerializeField]
        private float outlineWidth = 0;
        [SerializeField]
        private Color outlineColor = Color.black;

        /// <summary>
        /// Built for each style asset in OnEnable, so setting the outline on it leaves the assigned
        /// fontMaterial asset unchanged.
        /// </summary>
        private Material tmpFontMaterial;

        public TMP_FontAsset TMPFont => font;
        /// <summary>
        /// Null until the style is enabled.
        /// </summary>
        public Material TMPFontMaterial => tmpFontMaterial;
        public float FontSize => fontSize;
        public FontStyles FontStyle => fontStyle;
        public Color Color => color;
        public bool BestFit => bestFit;
        public float MinSize => minSize;
        public float MaxSize => maxSize;
        public HorizontalWrapMode HorizontalOverflow => horizontalOverflow;
        public VerticalWrapMode VerticalOverflow => verticalOverflow;
        public TextAnchor Alignment => alignment;
        public float CharacterSpacing => characterSpacing;
        public float LineSpacing => lineSpacing;
        public bool HasOutline => outlineWidth > 0;
        public Color OutlineColor => outlineColor;

        private void OnEnable()
        {
            // Copying instead of using fontMaterial directly keeps the outline width below from
            // changing a material that other styles may share.
            tmpFontMaterial = fontMaterial != null ? new Material(fontMaterial) : new Material();
            // The copy is given the style asset's name so that it can be told apart from the
            // source material.
            tmpFontMaterial.name = name;
            tmpFontMaterial.SetFloat(OUTLINE_WIDTH, outlineWidth);
        }
    }
}
