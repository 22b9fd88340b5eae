// Stand-in for Unity's UnityEngine.UI.RawImage (engine: not rebuilt; keeps its texture, draws nothing).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        Texture shownTexture;

        /// A new texture dirties the material, as in Unity.
        public Texture texture
        {
            get => shownTexture;
            set
            {
                if (shownTexture == value) return;
                shownTexture = value;
                SetMaterialDirty();
            }
        }
    }
}
