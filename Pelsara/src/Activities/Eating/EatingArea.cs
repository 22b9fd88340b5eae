using System.Collections.Generic;
using System.Linq;
using Pelsara.MTF.Activities.Eating.Visuals;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.General;
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.Pooling;
using Pelsara.MTF.UI.HouseItemShop;
using Pelsara.MTF.UI.Windows;

namespace Pelsara.Activities.Eating
{
	/// <summary>
	/// Keeps one plate per owned food plus blank padding plates, laid out over a fixed set of slot
	/// positions.
	/// </summary>
	public class EatingArea : SingletonBehaviour<EatingArea>
	{
		public class PlateData
		{
			public readonly Plate plate;

			// Which draggable should be at each target position
			public int currentPositionIndex;
			// Where the draggable wants to go to
			public int previousPositionIndex;

			public PlateData(Plate newPlate)
			{
				plate = newPlate;
			}
		}

		[System.Serializable]
		private class PlatePosition
		{
			[SerializeField] public Vector3 position;
			[SerializeField] public bool visible;

			// Which draggable should be at this position (used during update)
			public int currentPlateIndex;
		}

		private const float MOVE_DURATION = 0.15f;
		/// <summary>
		/// Table slot in the dinner room whose spawned item supplies the plate prefab.
		/// </summary>
		private const int TABLE_SLOT = 2;

		public List<PlateData> FoodPlates { get { return foodPlates; } }

		/// <summary>
		/// The layout logic assumes at least three slots and treats the first and last as the
		/// wrapped outer ends; five is the default.
		/// </summary>
		[SerializeField] private PlatePosition[] platePositions = new PlatePosition[5];
		private readonly List<PlateData> foodPlates = new List<PlateData>();

		[SerializeField] private Transform foodDragPlaneOrigin = null;

		private Plane dragPlane;

		[SerializeField] private Transform plateSpawnOrigin = null;

		/// <summary>
		/// Kept in step with removals but not read in the code shown.
		/// </summary>
		private int leftmostPlateIndex;

		private MTF.Activities.Eating.Visuals.Plate platePrefab;


		protected override void Awake()
		{
			base.Awake();

			WaitForDependencies(Initialize);

			HouseItemShopWindow.OnHouseItemUsedEvent += OnHouseItemUsed;
		}


		/// <summary>
		/// Only swapping the dinner-room table item changes the plate prefab; any other item is
		/// ignored.
		/// </summary>
		private void OnHouseItemUsed(HouseItem houseItem)
		{
			if (houseItem.RoomWindowID != RoomWindowID.DinnerRoom)
			{
				return;
			}

			if (houseItem.Slot != TABLE_SLOT)
			{
				return;
			}

			GetPlatePrefab();
		}

		private void GetPlatePrefab()
		{
			// Assumes an item is spawned in the table slot and carries a PlateProvider; otherwise
			// this throws.
			GameObject plateObject = SingletonBehaviour<HouseItemEnvironmentLocations>.Instance.GetSpawnedItemAtLocation(RoomWindowID.DinnerRoom, TABLE_SLOT);

			platePrefab = plateObject.GetComponent<PlateProvider>().PlatePrefab;
		}
		#region UI Callbacks

		public void GoToPreviousPlate()
		{
			// Rotates the list left by one: with A,B,C it becomes B,C,A. Fails on an empty list.
			PlateData lastPlateData = foodPlates[0];

			for (int i = 0; i < foodPlates.Count - 1; i++)
			{
				foodPlates[i] = foodPlates[i + 1];
			}

			foodPlates[foodPlates.Count - 1] = lastPlateData;

			SetPlateVisibilityAnimated();
		}

		public void GoToNextPlate()
		{
			// Rotates the list right by one: with A,B,C it becomes C,A,B.
			PlateData firstPlateData = foodPlates.Last();

			for (int i = foodPlates.Count - 1; i > 0; i--)
			{
				foodPlates[i] = foodPlates[i - 1];
			}

			foodPlates[0] = firstPlateData;

			SetPlateVisibilityAnimated();
		}

		#endregion

		#region Set Plate Visibility

		private void UpdateVisiblePlateIndices()
		{
			// With few plates, the outer slots stay empty and the plates are shifted one slot inwards
			int offset = 0;

			// With five slots and up to three plates, plates fill slots 1 to 3 and slots 0 and 4
			// stay empty.
			if (foodPlates.Count <= (platePositions.Length - 2))
			{
				offset = 1;
			}

			// Update draggableIndex inside PlatePositions according to draggable count
			for (int i = 0; i < foodPlates.Count; i++)
			{
				PlateData plateData = foodPlates[i];
				// The old slot is saved first so the animation knows where each plate comes from.
				plateData.previousPositionIndex = plateData.currentPositionIndex;

				if (i < platePositions.Length)
				{
					plateData.currentPositionIndex = i + offset;
				}
				else
				{
					// Plates beyond the slot count get -1 and are hidden.
					plateData.currentPositionIndex = -1;
				}
			}

			if (foodPlates.Count <= (platePositions.Length - 2))
			{
				// There are no draggables at the right and left slot -> clear and flip
				platePositions.First().currentPlateIndex = -1;
				platePositions.Last().currentPlateIndex = -1;

				for (int i = 1; i < platePositions.Length - 1; i++)
				{
					platePositions[i].currentPlateIndex = i - 1;
				}
			}
			else
			{
				for (int i = 0; i < platePositions.Length; i++)
				{
					PlatePosition platePosition = platePositions[i];

					if (i < foodPlates.Count)
					{
						platePosition.currentPlateIndex = i;
					}
					else
					{
						platePosition.currentPlateIndex = -1;
					}
				}
			}
		}

		private int GetPlatePositionIndex(int queryPlateIndex)
		{
			for (int i = 0; i < platePositions.Length; i++)
			{
				if (platePositions[i].currentPlateIndex == queryPlateIndex)
				{
					return i;
				}
			}
			return -1;
		}

		private PlatePosition GetPlatePosition(int queryPlateIndex)
		{
			int platePositionIndex = GetPlatePositionIndex(queryPlateIndex);

			if (platePositionIndex < 0)
			{
				return null;
			}

			return platePositions[platePositionIndex];
		}

		private void SetPlateVisibilityAnimated()
		{
			UpdateVisiblePlateIndices();

			for (int i = 0; i < foodPlates.Count; i++)
			{
				PlateData plateData = foodPlates[i];
				int platePositionIndex = plateData.currentPositionIndex;

				//Get the plates that are (or go) off screen
				if (platePositionIndex < 0)
				{
					//if the plate is off screen hide it
					plateData.plate.StartVisibleAnimation(false, MOVE_DURATION);
				}
				else
				{
					//if the plate is on screen, change its position
					int previousPlatePositionIndex = plateData.previousPositionIndex;
					// Works on copies, so the stored indices keep their unadjusted values for the
					// next turn.
					SanitizePlatePositionIndices(ref previousPlatePositionIndex, ref platePositionIndex);

					PlatePosition tmpPlatePosition = platePositions[platePositionIndex];

					PlatePosition tmpPreviousPlatePosition = platePositions[previousPlatePositionIndex];
					plateData.plate.StartVisibleAnimation(tmpPreviousPlatePosition.position, tmpPlatePosition.position, tmpPlatePosition.visible, MOVE_DURATION);
				}
			}
		}
		
		private void SanitizePlatePositionIndices(ref int previousPositionIndex, ref int platePositionIndex)
		{
			int last = platePositions.Length - 1;
			int secondLast = platePositions.Length - 2;

			// Until now the previousPositionIndex could be -1, making it irregular!
			if (previousPositionIndex < 0)
			{
				// We are going contrary to forward or backwards and the draggable was off-screen before, put it next to the active one
				if (platePositionIndex < 2)
				{
					// We are going backwards -> push from the left
					previousPositionIndex = previousPositionIndex - 1;
				}
				else
				{
					// We are going forward -> push from the right
					previousPositionIndex = previousPositionIndex + 1;
				}

				previousPositionIndex = Mathf.Clamp(previousPositionIndex, 0, last);
			}

			// When going forward, it has to come from the very right and when in background, has to go to the very left
			if (previousPositionIndex == 0 && platePositionIndex != 1)
			{
				previousPositionIndex = last;
			}

			if (previousPositionIndex == last && platePositionIndex != secondLast)
			{
				previousPositionIndex = 0;
			}

			// When going to the right or the left so push it correctly
			if (platePositionIndex == last && previousPositionIndex == 1)
			{
				platePositionIndex = 0;
			}

			if (platePositionIndex == 0 && previousPositionIndex == secondLast)
			{
				platePositionIndex = last;
			}
		}

		private void SetPlateVisibilityInstant()
		{
			UpdateVisiblePlateIndices();
			
			for (int i = 0; i < foodPlates.Count; i++)
			{
				PlateData plateData = foodPlates[i];
				// Looks up the slot by plate index, unlike the animated path which uses the stored
				// position index.
				PlatePosition littlePlatePosition = GetPlatePosition(i);

				if (littlePlatePosition == null)
				{
					plateData.plate.gameObject.SetActive(false);
				}
				else
				{
					plateData.plate.transform.localPosition = littlePlatePosition.position;
					plateData.plate.gameObject.SetActive(littlePlatePosition.visible);
				}
			}
		}
		#endregion

		#region Draggable Handling
		private void Initialize()
		{
			// Built once the dependencies are ready; plates spawned before then get a default
			// plane.
			dragPlane = new Plane();
			dragPlane.SetNormalAndPosition(foodDragPlaneOrigin.forward, foodDragPlaneOrigin.position);
		}

		private Plate SpawnNewFoodPlate()
		{
			if (platePrefab == null)
			{
				GetPlatePrefab();
			}

			Plate newPlate = SimplePool.Spawn(platePrefab, plateSpawnOrigin);

			newPlate.Initialize(dragPlane);

			return newPlate;
		}

		public void UpdatePlates()
		{
			if (foodPlates.Count > 0)
			{
				RemovePlates();
			}

			for (int i = 0; i < FoodItem.Values.Count; i++)
			{
				FoodItem foodItem = FoodItem.Values[i];

				if (!foodItem.IsOwned)
				{
					continue;
				}

				Plate newPlate = SpawnNewFoodPlate();
				newPlate.AddFoodItem(foodItem);
				foodPlates.Add(new PlateData(newPlate));
			}
			
			// Pads with blank plates up to three, alternating end and front so owned food stays in
			// the middle.
			while (foodPlates.Count < 3)
			{
				Plate newPlate = SpawnNewFoodPlate();

				if (foodPlates.Count % 2 == 0)
				{
					// Even plate so remaining blank plates just have to be added to the end.
					foodPlates.Add(new PlateData(newPlate));
				}
				else
				{
					// Uneven so add the remaining plate to the head of the list.
					foodPlates.Insert(0, new PlateData(newPlate));
				}
			}

			//Get the last/leftmost plate
			leftmostPlateIndex = foodPlates.Count - 1;

			for (int i = 0; i < foodPlates.Count; i++)
			{
				// Subscriptions are removed again in RemovePlates, so UpdatePlates can be called
				// repeatedly without doubling handlers.
				foodPlates[i].plate.OnEatenEvent += OnEaten;
			}

			SetPlateVisibilityInstant();
		}

		private void OnEaten(Plate plate)
		{
			//if this is the real plate
			if ((EnumItem)plate.FoodItem != null)
			{
				return;
			}
			
			//Remove the plate if it was eaten
			if (foodPlates.Count > 3)
			{
				HideAndRemovePlate(plate);
			}
		}

		// This happens only when there are more than 3 plates in total
		private void HideAndRemovePlate(Plate plate)
		{
			plate.StartRemoveAnimation(MOVE_DURATION, () => RemovePlate(plate));
		}

		private void RemovePlate(Plate plate)
		{
			int index = foodPlates.IndexOf(FindPlateData(plate));

			// Removing an entry before the leftmost index shifts it down by one.
			if (leftmostPlateIndex > index )
			{
				leftmostPlateIndex--;
			}

			foodPlates.RemoveAt(index);

			// After the change update the visibility for all plates if they were not eaten.
			SetPlateVisibilityAnimated();
		}

		private PlateData FindPlateData(Plate plate)
		{
			for (int i = 0; i < foodPlates.Count; i++)
			{
				PlateData data = foodPlates[i];

				if (plate == data.plate)
				{
					return data;
				}
			}

			return null;
		}

		public void RemovePlates()
		{
			// Unsubscribes before despawning so pooled plates keep no handler into this area.
			for (int i = foodPlates.Count - 1; i >= 0; i--)
			{
				foodPlates[i].plate.OnEatenEvent -= OnEaten;
				SimplePool.Despawn(foodPlates[i].plate);
			}

			foodPlates.Clear();
		}
		#endregion
	
		protected override void OnDestroy()
		{
			base.OnDestroy();

			HouseItemShopWindow.OnHouseItemUsedEvent -= OnHouseItemUsed;
		}
	}
}
