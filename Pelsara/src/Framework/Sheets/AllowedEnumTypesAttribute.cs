using System;

namespace Pelsara.Framework.Sheets
{
	/// <summary>
	/// Lets an EnumItem field take items of these exact item types from any registered enum.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class AllowedEnumTypesAttribute : Attribute
	{
		public AllowedEnumTypesAttribute(params Type[] types)
		{
			Types = types;
		}

		public Type[] Types { get; private set; }
	}
}
