/*
 * Kinds of holiday gift: regular, special, subscriber or daily.
 */
namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018 {
  public enum GiftTypes {
    Regular,
    Special,
    Subscriber,
    Daily
  }
}
