using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Currencies
{
	/// <summary>
	/// Asset holding every CurrencyID; CurrencyID.Values loads it from EnumRegistry.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/CurrencyIDs", fileName = "CurrencyIDs")]
	public class CurrencyIDs : Enum<CurrencyID>
	{
	}
}
