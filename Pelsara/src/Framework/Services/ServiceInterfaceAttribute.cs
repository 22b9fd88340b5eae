using System;

namespace Pelsara.Framework.Services
{
	/// <summary>
	/// Marks a class or interface as a service.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Interface, Inherited = false )]
	public class ServiceInterfaceAttribute : Attribute
	{
		/// <summary>
		/// Only attributes placed directly on a type count, because Inherited is false and lookups
		/// also pass inherit false.
		/// </summary>
		public ServiceInterfaceAttribute()
		{
		}

		/// <summary>
		/// The name of the service.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Indicates whether the service is volatile or not. Volatile services pose a risk
		/// to be dereferenced or destroyed before you stop using them. You should use a
		/// volatile reference wrapper when dealing with these objects.
		/// </summary>
		public bool Volatile { get; set; }

		/// <summary>
		/// An explicit interface type for the registration.
		/// </summary>
		public Type Interface { get; set; }
	}
}
