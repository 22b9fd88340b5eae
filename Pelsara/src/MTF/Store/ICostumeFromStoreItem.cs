/*
 * Store item that maps to a costume and shows a lock sprite.
 */
using Pelsara.MTF.Items.Costumes;
using UnityEngine;
using Pelsara.MTF.Items;

namespace Pelsara.MTF.Store
{
	public interface ICostumeFromStoreItem
	{
		CostumeItem CostumeItem { get; }

    Sprite LockSprite { get; }
	}
}
