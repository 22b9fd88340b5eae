using System;
namespace Pelsara.Framework.TweakPanel {
	/// <summary>
	/// Shows a field or property in the tweak panel; editable unless flagged ReadOnly or the property has no setter.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class TweakableFieldAttribute : Attribute {
		public readonly TweakFlag Flags;

		public TweakableFieldAttribute(TweakFlag flags = TweakFlag.Default) {
			Flags = flags;
		}
	}
}
