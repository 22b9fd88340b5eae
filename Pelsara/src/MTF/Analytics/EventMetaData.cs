/*
 * Pairs an analytics event's UUID string with its event name.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics {
	public struct EventMetaData
	{
		public string eventUUID;
		public string eventName;
	}
}
