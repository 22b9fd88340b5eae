using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading {
  /// <summary>
  /// A texture or sprite that its owner already holds in memory, offered as a loadable. Loading and
  /// unloading leave the asset alone, as it is shared with its owner.
  /// </summary>
  public class PreloadedTexture : ILoadableTexture {
    private readonly TextureOrSprite texture;

    public PreloadedTexture(Texture texture) {
      this.texture = texture;
    }

    public PreloadedTexture(Sprite sprite) {
      texture = sprite;
    }

    public TextureOrSprite Texture { get { return texture; } }

    public bool IsLoaded { get { return texture.sprite != null || texture.texture != null; } }

    void ILoadable.Load() {
      // Already in memory: nothing to load.
    }

    void ILoadable.Unload() {
      // The owner keeps the asset: nothing to release.
    }

    public override string ToString() {
      return "PreloadedTexture " + texture;
    }
  }
}
