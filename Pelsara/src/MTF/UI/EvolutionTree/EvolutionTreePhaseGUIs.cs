/*
 * Binds the generic item dictionary to categories shown by EvolutionTreePhaseGUI items.
 */
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.EvolutionTree
{
    public class EvolutionTreePhaseGUIs : ItemDictionaryGUI<EvolutionTreeCategory, EvolutionTreePhaseGUI>
    {
    }
}
