/*
 * Hook called on a component before a snapshot is taken.
 */
using UnityEngine;

namespace Pelsara.MTF.Snapshots {
  public interface IOnBeforeSnapshot {
  	void OnBeforeSnapshot();
	}
}
