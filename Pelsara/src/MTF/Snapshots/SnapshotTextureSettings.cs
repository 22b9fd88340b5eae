/*
 * Creates render textures for snapshots, whose height is the numeric value of a SnapshotSize and
 * whose width follows a configurable width-to-height ratio.
 */
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    public class SnapshotTextureSettings : MonoBehaviour
    {
        public const int DEFAULT_TEXTURE_HEIGHT = 256;

        [SerializeField]
        private Vector2 textureSizeRatio = new Vector2(1, 1);

        //=== methods ========================================================
        public RenderTexture CreateTexture(SnapshotSize size)
        {
            int textureHeight = (int)size;
            // The width is the height divided by ratio.y and multiplied by ratio.x, then rounded.
            // For example, a size of 256 with ratio (2, 1) gives a width of 512; the default (1,
            // 1) gives a square texture.
            int textureWidth = Mathf.RoundToInt(((float)textureHeight / textureSizeRatio.y) * textureSizeRatio.x);

            return RenderTextures.Obtain(textureWidth, textureHeight, 16);
        }

        public static RenderTexture CreateDefaultTexture(SnapshotSize size)
        {
            // Ignores any per-object ratio and always produces a square texture of the size's
            // value.
            return RenderTextures.Obtain((int)size, (int)size, 16);
        }
    }
}
