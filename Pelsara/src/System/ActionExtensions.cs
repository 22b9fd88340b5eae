/*
 * Null-safe invoke helpers: each Dispatch calls the delegate with its arguments only when the
 * delegate is non-null, so an event with no subscribers does nothing.
 */
namespace System
{
	public static class ActionExtensions
	{
		public static void Dispatch<T1, T2>(this Action<T1, T2> action, T1 value1, T2 value2)
		{
			if (action != null)
			{
				action(value1, value2);
			}
		}

		public static void Dispatch<T>(this Action<T> action, T value)
		{
			if (action != null)
			{
				action(value);
			}
		}
			
		public static void Dispatch(this Action action)
		{
			if (action != null)
			{
				action();
			}
		}
	}
}
