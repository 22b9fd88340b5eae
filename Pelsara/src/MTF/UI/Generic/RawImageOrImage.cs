using Pelsara.Framework.ResourceAssets.Loading;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// Shows a TextureOrSprite: a sprite in the Image, a plain texture in the RawImage; only the one
    /// in use is active.
    /// </summary>
    public class RawImageOrImage : MonoBehaviour
    {
        [SerializeField]
        private RawImage rawImage = null;
        [SerializeField]
        private Image image = null;

        private TextureOrSprite textureOrSprite;

        public TextureOrSprite TextureOrSprite
        {
            get => textureOrSprite;
            set
            {
                textureOrSprite = value;
                image.sprite = value.sprite;
                image.gameObject.SetActive(value.IsSprite);
                rawImage.texture = value.IsSprite ? null : value.texture;
                rawImage.gameObject.SetActive(!value.IsSprite);
            }
        }

        public void SetColor(Color color)
        {
            image.color = color;
            rawImage.color = color;
        }
    }
}
