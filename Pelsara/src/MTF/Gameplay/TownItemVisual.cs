using System.Collections;
using System.Collections.ObjectModel;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.Gameplay
{
	/// <summary>
	/// The spot of one town location that shows the item placed there; the town item shop previews items on it.
	/// </summary>
	public class TownItemVisual : MonoBehaviour
	{
		[SerializeField]
		private TownItemLocationID townItemLocationID;
		[SerializeField]
		private CameraPositionComponentBase shopCameraPosition;
		[SerializeField]
		private Transform buyParticleLocation;
		[SerializeField]
		private float animateInDuration = 0.5f;

		private TownItem townItem;
		private GameObject townItemInstance;

		public TownItemLocationID TownItemLocationID { get { return townItemLocationID; } }
		public CameraPositionComponentBase ShopCameraPosition { get { return shopCameraPosition; } }
		public Transform BuyParticleLocation { get { return buyParticleLocation; } }
		public TownItem TownItem { get { return townItem; } }
		public GameObject TownItemInstance { get { return townItemInstance; } }

		private void Start()
		{
			ReadOnlyCollection<TownItem> townItems = TownItems.FindTownItemsForLocation(townItemLocationID);
			for (int i = 0; i < townItems.Count; i++)
			{
				if (PlayerData.TownItemPlacement.HasPlacedItem(townItems[i]))
				{
					Show(townItems[i]);
					break;
				}
			}
		}

		/// <summary>
		/// Replaces the shown model with one of the item's prefab under this spot; null shows nothing.
		/// </summary>
		public void Show(TownItem item)
		{
			if (item == townItem && townItemInstance != null)
				return;

			if (townItemInstance != null)
				Destroy(townItemInstance);

			townItem = item;
			townItemInstance = item == null ? null : Instantiate(item.Prefab, transform, false);
		}

		/// <summary>
		/// Grows the shown model from nothing to its full size.
		/// </summary>
		public void AnimateIn()
		{
			if (townItemInstance != null)
				StartCoroutine(AnimateInRoutine(townItemInstance.transform));
		}

		private IEnumerator AnimateInRoutine(Transform target)
		{
			for (float time = 0f; time < animateInDuration; time += Time.deltaTime)
			{
				target.localScale = Vector3.one * (time / animateInDuration);
				yield return null;
			}
			target.localScale = Vector3.one;
		}
	}
}
