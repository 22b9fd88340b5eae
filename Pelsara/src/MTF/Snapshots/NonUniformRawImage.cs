/*
 * A RawImage that keeps its required AspectRatioFitter matched to the texture it shows, so
 * snapshots that are not square keep their proportions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.Snapshots
{
    [RequireComponent(typeof(AspectRatioFitter))]
    public class NonUniformRawImage : RawImage
    {
        private AspectRatioFitter aspectRatioFitter;

        private AspectRatioFitter AspectRatioFitter
        {
            get
            {
                if (aspectRatioFitter == null)
                {
                    aspectRatioFitter = GetComponent<AspectRatioFitter>();
                }
                return aspectRatioFitter;
            }
        }
        
        public override void SetMaterialDirty()
        {
            base.SetMaterialDirty();
            
            if (texture != null)
            {
                // Width over height, cast to float so integer division cannot truncate it: a
                // 512x256 texture gives 2.
                AspectRatioFitter.aspectRatio = texture.width / (float)texture.height;
            }
        }
    }
}
