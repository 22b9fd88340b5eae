/*
 * Database asset of all memorable moments, with static helpers that filter its values by moment
 * subtype. GetMomentsOfType builds a read-only list per type and caches it. The cache is read only
 * in play mode, so editor calls rebuild the list each time and overwrite the cached entry.
 * GetMemorableMomentsFor builds a new list on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Memories
{
	[CreateAssetMenu(fileName = "MemorableMoments", menuName = "Database/MemorableMoments")]
	public class MemorableMoments : Enum<MemorableMoment>
	{
		/// <summary>
		/// Maps a moment type to the ReadOnlyCollection of that type. Each entry is stored under
		/// typeof(T), so the cast on lookup matches.
		/// </summary>
		private static readonly Dictionary<Type, IList> cachedTypeToMoments = new Dictionary<Type, IList>();

		public static ReadOnlyCollection<T> GetMomentsOfType<T>() where T : MemorableMoment
		{
			if (Application.isPlaying && cachedTypeToMoments.TryGetValue(typeof(T), out var momentCache))
			{
				return (ReadOnlyCollection<T>)momentCache;
			}

			var momentsList = new List<T>();

			for (int i = 0; i < Values.Count; ++i)
			{
				// The as cast skips values of other moment types, so only T and its subclasses are
				// collected.
				var moment = Values[i] as T;
				if (moment != null)
				{
					momentsList.Add(moment);
				}
			}

			var readOnlyMomentsCollection = momentsList.AsReadOnly();

			cachedTypeToMoments[typeof(T)] = readOnlyMomentsCollection;

			return readOnlyMomentsCollection;
		}

		/// <summary>
		/// Not cached. It returns a new list of moments of type T whose TamagotchiID matches, and
		/// the list is empty if none match.
		/// </summary>
		public static List<T> GetMemorableMomentsFor<T>(Gameplay.TamagotchiID tamagotchiID) where T : MemorableMoment
		{
			var moments = new List<T>();
			for (int i = 0; i < Values.Count; ++i)
			{
				var specialMoment = Values[i] as T;
				if (specialMoment != null && specialMoment.TamagotchiID == tamagotchiID)
				{
					moments.Add(specialMoment);
				}
			}
			return moments;
		}
	}
}
