/*
 * Gives typed, lazily cached access to the arcade's minigame items. Values fetches the MinigameIDs
 * asset from the enum registry by key on first use, and each item property then looks its item up
 * in that asset by key and keeps it.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Minigames
{
	/// <summary>
	/// One minigame of the arcade.
	/// </summary>
	public class MinigameID : EnumItem
	{
		private static MinigameIDs values;
		public static MinigameIDs Values
		{
			get
			{
				// A null result is not cached, so the registry is asked again on every read until
				// the asset is found.
				if (values == null) values = (MinigameIDs)EnumRegistry.GetEnum("d5cd41ac28504acbb74b52c95cb7b17c");
				return values;
			}
		}

		private static MinigameID matchThree;
		public static MinigameID MatchThree
		{
			get
			{
				// Checking Values first makes a missing asset yield null rather than throw; a null
				// item is looked up again on the next read.
				if (matchThree == null && Values != null) matchThree = (MinigameID)Values.GetEnumItem("bd38376c7a8340b289878a9ef51ba9d6");
				return matchThree;
			}
		}

		private static MinigameID pianoTiles;
		public static MinigameID PianoTiles
		{
			get
			{
				if (pianoTiles == null && Values != null) pianoTiles = (MinigameID)Values.GetEnumItem("95cd2810aeb2420c92b26be21dfd69fa");
				return pianoTiles;
			}
		}

		private static MinigameID planetHop;
		public static MinigameID PlanetHop
		{
			get
			{
				if (planetHop == null && Values != null) planetHop = (MinigameID)Values.GetEnumItem("c4b9ebb906514528b771e973633c16e8");
				return planetHop;
			}
		}

		private static MinigameID stack;
		public static MinigameID Stack
		{
			get
			{
				if (stack == null && Values != null) stack = (MinigameID)Values.GetEnumItem("3e836f17597448558c17958cc32b2a52");
				return stack;
			}
		}

		private static MinigameID doodlePop;
		public static MinigameID DoodlePop
		{
			get
			{
				if (doodlePop == null && Values != null) doodlePop = (MinigameID)Values.GetEnumItem("463d8203cfd94419b99e6c8c6fbb9062");
				return doodlePop;
			}
		}

		private static MinigameID aRHideAndSeek;
		public static MinigameID ARHideAndSeek
		{
			get
			{
				if (aRHideAndSeek == null && Values != null) aRHideAndSeek = (MinigameID)Values.GetEnumItem("54a3174698224d0ea7fb828b3f0c249c");
				return aRHideAndSeek;
			}
		}
	}

	/// <summary>
	/// The menu entry lets the MinigameIDs asset be created in the editor; the class adds nothing
	/// to Enum&lt;MinigameID&gt;.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/MinigameIDs", fileName = "MinigameIDs")]
	public class MinigameIDs : Enum<MinigameID>
	{
	}
}
