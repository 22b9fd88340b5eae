/*
 * Lets a component add string key-value pairs to a custom data dictionary.
 */
using System.Collections.Generic;

namespace Pelsara.MTF.Raygun {
	public interface IRaygunAddCustomData {
		void AddCustomData (Dictionary<string, string> customData);
	}
}
