/*
 * Creates and destroys render textures while keeping a running count and an estimated byte total
 * of those still alive. Every texture from Obtain should go back through Release or SafeRelease so
 * both totals stay balanced.
 */
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    public static class RenderTextures
    {
        // This is used to debug RenderTexture memory usage.
        private static int renderTextureCount = 0;

        // This is used to debug RenderTexture memory usage.
        private static int renderTextureMemoryUsed = 0;
        
        public static RenderTexture Obtain(int width, int height, int depth = 16)
        {
            var renderTexture = new RenderTexture(width, height, depth);

            // The estimate counts 4 bytes of color plus depth bits divided by 8 per pixel: 256x256
            // at depth 16 adds 256*256*6 = 393216.
            renderTextureMemoryUsed += width * height * (4 + depth / 8);
            renderTextureCount++;

            LogStatus();
            
            return renderTexture;
        }

        public static void Release(RenderTexture renderTexture)
        {
            renderTextureMemoryUsed -= renderTexture.width * renderTexture.height * (4 + renderTexture.depth / 8);
            renderTextureCount--;
            
            renderTexture.Release();
            Object.Destroy(renderTexture);

            LogStatus();
        }
        
        public static void SafeRelease(this RenderTexture renderTexture)
        {
            Release(renderTexture);
        }

        private static void LogStatus()
        {
        }
    }
}
