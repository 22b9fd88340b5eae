namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// Wraps a tag set on states of the pet's Animator controller.
	/// </summary>
	public class TamagotchiAnimatorTag
	{
		private readonly string tagName;

		public TamagotchiAnimatorTag(string tagName)
		{
			this.tagName = tagName;
		}

		public string TagName
		{
			get { return tagName; }
		}
	}
}
