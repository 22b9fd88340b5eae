/*
 * Image encoding used for photos, JPG or PNG; Jpg is the default.
 */
namespace Pelsara.MTF.Gameplay.Photos {
  public enum PhotoImageType {
    Jpg,
    Png
  }
}
