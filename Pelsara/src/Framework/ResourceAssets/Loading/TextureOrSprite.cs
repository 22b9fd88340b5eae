using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading {
  /// <summary>
  /// Holds a texture or a sprite and converts to either: a sprite gives its texture, a texture
  /// gives no sprite. The default value holds nothing.
  /// </summary>
  public struct TextureOrSprite {
    private readonly Texture textureValue;
    private readonly Sprite spriteValue;

    private TextureOrSprite(Texture texture, Sprite sprite) {
      textureValue = texture;
      spriteValue = sprite;
    }

    public Texture texture { get { return spriteValue != null ? spriteValue.texture : textureValue; } }
    public Sprite sprite { get { return spriteValue; } }
    public bool IsSprite { get { return spriteValue != null; } }

    public static implicit operator TextureOrSprite(Texture texture) {
      return new TextureOrSprite(texture, null);
    }

    public static implicit operator TextureOrSprite(Sprite sprite) {
      return new TextureOrSprite(null, sprite);
    }

    public static implicit operator Texture(TextureOrSprite textureOrSprite) {
      return textureOrSprite.texture;
    }

    public static implicit operator Sprite(TextureOrSprite textureOrSprite) {
      return textureOrSprite.sprite;
    }

    public override string ToString() {
      return IsSprite ? spriteValue.name : textureValue != null ? textureValue.name : "none";
    }
  }
}
