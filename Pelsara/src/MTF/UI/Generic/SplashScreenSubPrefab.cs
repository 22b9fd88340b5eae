/*
 * SubPrefab whose instance is a plain GameObject, with no added behaviour.
 */
namespace Pelsara.MTF.UI.Generic
{
    using Framework.SubPrefab;
    using UnityEngine;
    using UnityEngine.UI;

    public class SplashScreenSubPrefab : SubPrefab<GameObject>
    {
    }
}
