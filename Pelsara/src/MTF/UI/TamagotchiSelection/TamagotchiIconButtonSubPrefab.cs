/*
 * Sets a pet on the wrapped icon button, calling Instantiate first so that Instance exists before
 * the id is forwarded.
 */
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.TamagotchiSelection
{
    public class TamagotchiIconButtonSubPrefab : GenericButtonSubprefab<TamagotchiIconButton>
    {
        public void SetTamagotchiID(TamagotchiID tamagotchiID)
        {
            Instantiate();
            Instance.SetTamagotchiID(tamagotchiID);
        }
    }
}
