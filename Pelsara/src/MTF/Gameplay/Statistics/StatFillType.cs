/*
 * Whether a stat's fill drains or recharges; Draining is the default.
 */
namespace Pelsara.MTF.Gameplay.Statistics {
	public enum StatFillType
	{
		Draining, Recharging
	}
}
