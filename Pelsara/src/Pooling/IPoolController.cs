/*
 * Reports how many prefabs a pool holds and looks them up by integer index or by a convertible
 * struct key such as an enum.
 */
using System;
using UnityEngine;

namespace Pelsara.Pooling {

	public interface IPoolController
	{
		int Count { get; }

		GameObject GetPrefab(int index);

		GameObject GetPrefab<T>(T type) where T : struct, IConvertible;
	}

}
