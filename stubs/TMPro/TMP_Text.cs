// Stand-in for TextMesh Pro's TMPro.TMP_Text (outside library: not rebuilt; keeps its text and settings, lays out and
// draws nothing). As in TextMesh Pro, reading fontMaterial gives this text's own copy of the material set last, so
// changing it leaves the shared material alone.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string value = "";
        Material sharedFontMaterial, instanceFontMaterial;

        public virtual string text { get => value; set => this.value = value ?? ""; }
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public FontStyles fontStyle { get; set; }
        public bool autoSizeTextContainer { get; set; }
        public bool enableAutoSizing { get; set; }
        public float fontSizeMin { get; set; }
        public float fontSizeMax { get; set; } = 72f;
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        public TextOverflowModes overflowMode { get; set; }

        public Material fontMaterial
        {
            get
            {
                if (instanceFontMaterial == null && sharedFontMaterial != null)
                    instanceFontMaterial = new Material(sharedFontMaterial) { name = sharedFontMaterial.name + " (Instance)" };
                return instanceFontMaterial;
            }
            set
            {
                if (sharedFontMaterial == value) return;
                sharedFontMaterial = value;
                instanceFontMaterial = null;
                SetMaterialDirty();
            }
        }

        /// Works out the mesh padding from the material; there is no mesh here, so there is nothing to pad.
        public void UpdateMeshPadding() { }
    }
}
