/*
 * Flags for tweakable entries; Default sets none, ReadOnly is bit 0.
 */
using System;
namespace Pelsara.Framework.TweakPanel {
	[Flags]
	public enum TweakFlag {
		Default = 0,
		ReadOnly = 1 << 0
	}
}
