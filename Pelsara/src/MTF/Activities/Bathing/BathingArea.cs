using Pelsara.MTF.General;

namespace Pelsara.MTF.Activities.Bathing
{
	/// <summary>
	/// The bathroom's bath corner, found as the singleton; the button that opens the bathing window
	/// is among its children.
	/// </summary>
	public class BathingArea : SingletonBehaviour<BathingArea>
	{
	}
}
