using Pelsara.MTF.Objectives;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.Objectives
{
	/// <summary>
	/// Objective views in a dictionary keyed by objective, adding nothing.
	/// </summary>
	public class ObjectiveGUIs : ItemDictionaryGUI<Objective, ObjectiveGUI>
	{
	}
}
