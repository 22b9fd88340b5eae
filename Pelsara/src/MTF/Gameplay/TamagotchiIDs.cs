/*
 * Declares the asset type that holds the registered set of TamagotchiID values.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Gameplay
{
	[CreateAssetMenu(menuName = "Database/TamagotchiIDs", fileName = "TamagotchiIDs")]
	public class TamagotchiIDs : Enum<TamagotchiID> { }
}
