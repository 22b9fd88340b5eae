/*
 * Sets the reward's picture and name, then scales the object up from zero, holds it, and scales it
 * back to zero. A caller that yields on the coroutine waits for the whole presentation.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.ResourceAssets.Loading;
using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// Presents one unlocked reward: its picture and name pop in, stay a moment and shrink away.
    /// </summary>
    public class GenericRewardGUI : MonoBehaviour
    {
        [SerializeField]
        private RawImageOrImage rewardImage = null;
        [SerializeField]
        private StyledText nameText = null;
        [SerializeField]
        private float showDuration = 1.5f;

        public IEnumerator ShowUnlockedEnumerator(ILoadableTexture texture, string displayName)
        {
            rewardImage.TextureOrSprite = texture.GetTextureInstantly();
            nameText.Text = displayName;

            transform.localScale = Vector3.zero;
            yield return transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).WaitForCompletionEnumerator();
            // With the default 1.5 seconds, the whole run takes about 2.0 seconds: 0.3 to pop in,
            // 1.5 to hold and 0.2 to shrink.
            yield return new WaitForSeconds(showDuration);
            yield return transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).WaitForCompletionEnumerator();
        }
    }
}
