using System;
namespace Pelsara.Framework.TweakPanel {
	/// <summary>
	/// Shows a method as a button in the tweak panel, captioned with Caption or else the method name. The method must
	/// take no arguments or only optional ones, which get their defaults.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class TweakActionAttribute : Attribute {
		public string Caption { get; set; }

		public DoAfterAction DoAfterAction { get; set; }
	}
}
