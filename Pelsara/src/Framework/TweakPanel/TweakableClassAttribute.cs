using System;
namespace Pelsara.Framework.TweakPanel {
	/// <summary>
	/// Shows the registered instances of a class in the tweak panel under a category. TitleProperty names a property
	/// giving each instance's title; a name that is no property is the title itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class TweakableClassAttribute : Attribute {
		public readonly string Category;

		public string TitleProperty { get; set; }

		public TweakableClassAttribute(string category) {
			Category = category;
		}
	}
}
