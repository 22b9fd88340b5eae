/*
 * Database asset listing every memorable moment location ID, made from the Database asset menu.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Memories
{
    [CreateAssetMenu(fileName = "MemorableMomentLocationIDs", menuName = "Database/MemorableMomentLocationIDs")]
    public class MemorableMomentLocationIDs : Enum<MemorableMomentLocationID>
    {

    }
}
