/*
 * Defines a location ID for town items that carries a sprite and reports whether any town item at
 * that location has an alert. Static properties give access to the asset set of these IDs and to
 * six named entries. Each is fetched by a fixed key the first time it's read and cached in a
 * static field. A lookup that yields null isn't cached, so it's retried on the next read.
 */
using System.Collections.ObjectModel;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.UI.AlertIcons;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Locations
{
	public class TownItemLocationID : LocationID, IAlertSource
	{
		[SerializeField]
		private Sprite sprite = default;

		private static TownItemLocationIDs values;

		private static TownItemLocationID home;
		private static TownItemLocationID playground;
		private static TownItemLocationID water;
		private static TownItemLocationID townSquare;
		private static TownItemLocationID schoolyard;
		private static TownItemLocationID parking;


		public event System.Action<ShowAlertInfo> ShowAlertEvent;

		public Sprite Sprite => sprite;

		public TownItemVisual TownItemVisual => Get<TownItemVisual>();

		public bool HasAlert
		{
			get
			{
				// True as soon as one item in the list has an alert; an empty list gives false.
				ReadOnlyCollection<TownItem> townItems = TownItems.FindTownItemsForLocation(this);
				for (int j = 0; j < townItems.Count; j++)
				{
					if (townItems[j].HasAlert)
					{
						return true;
					}
				}

				return false;
			}
		}

		public void ReportAlertSeen()
		{
			
		}

		public static TownItemLocationIDs Values
		{
			get
			{
				// Fetches the set from the enum registry and caches it, so later reads skip the
				// lookup.
				if (values == null)
				{
					values = (TownItemLocationIDs)EnumRegistry.GetEnum("652d1489a3449dd4f9082bf0ce3a8956");
				}

				return values;
			}
		}

		/// <summary>
		/// Stays null while Values is null and retries on the next read; the other five entries
		/// below behave the same way.
		/// </summary>
		public static TownItemLocationID Home
		{
			get
			{
				if (home == null && Values != null)
				{
					// The key is fixed, so renaming the entry in the asset doesn't break this
					// lookup.
					home = (TownItemLocationID)Values.GetEnumItem("3ab6130ae32336543897c82b171a711c");
				}

				return home;
			}
		}

		public static TownItemLocationID Playground
		{
			get
			{
				if (playground == null && Values != null)
				{
					playground = (TownItemLocationID)Values.GetEnumItem("99a748a771a5c7e43884b8a2e1c58175");
				}

				return playground;
			}
		}

		public static TownItemLocationID Water
		{
			get
			{
				if (water == null && Values != null)
				{
					water = (TownItemLocationID)Values.GetEnumItem("41d5d5d363915e042a06526e1854fdbb");
				}

				return water;
			}
		}

		public static TownItemLocationID TownSquare
		{
			get
			{
				if (townSquare == null && Values != null)
				{
					townSquare = (TownItemLocationID)Values.GetEnumItem("7462da376068fb442b2cc22b3c8eee88");
				}

				return townSquare;
			}
		}

		public static TownItemLocationID Schoolyard
		{
			get
			{
				if (schoolyard == null && Values != null)
				{
					schoolyard = (TownItemLocationID)Values.GetEnumItem("4957672d2f1c18b4d940844cf9c987f6");
				}

				return schoolyard;
			}
		}

		public static TownItemLocationID Parking
		{
			get
			{
				if (parking == null && Values != null)
				{
					parking = (TownItemLocationID)Values.GetEnumItem("7aa0ee214590ce145baf46e3e60c906f");
				}

				return parking;
			}
		}
	}
}
