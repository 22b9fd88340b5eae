/*
 * Defines an asset type, created from the editor's Database menu, that lists MinigameAction
 * entries.
 */
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
    [CreateAssetMenu(fileName = "MinigameActions", menuName = "Database/MinigameActions")]
    public class MinigameActions : Pelsara.Framework.Enums.Enum<MinigameAction>
    {

    }
}
