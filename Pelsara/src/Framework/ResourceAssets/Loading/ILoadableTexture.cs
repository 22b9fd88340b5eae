/*
 * A loadable that exposes a TextureOrSprite through Texture.
 */
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading {
  public interface ILoadableTexture:ILoadable {
    TextureOrSprite Texture { get; }
  }
}
