using System;
using Pelsara.Framework.SubPrefab;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// A sub prefab holding a generic button; subscribing to OnClickEvent makes the instance first,
    /// so listeners may subscribe before this object's Awake.
    /// </summary>
    public class GenericButtonSubprefab<T> : SubPrefab<T> where T : GenericButton
    {
        public event Action OnClickEvent
        {
            add
            {
                Instantiate();
                Instance.OnClickEvent += value;
            }
            remove
            {
                if (Instance != null)
                {
                    Instance.OnClickEvent -= value;
                }
            }
        }
    }

    public class GenericButtonSubprefab : GenericButtonSubprefab<GenericButton>
    {
    }
}
