using System;
using Pelsara.Framework.Services;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// One player setting, saved with the player data. Listeners hear of a change only when the
    /// value actually changes.
    /// </summary>
    [Serializable]
    public class Setting<T>
    {
        [SerializeField] private T value;

        [field: NonSerialized] public event Action OnUpdatedEvent;

        public Setting(T value)
        {
            this.value = value;
        }

        public T Value => value;

        public void Set(T newValue)
        {
            if (Equals(value, newValue))
                return;

            value = newValue;
            Services.SaveFileService.SetDirty();
            OnUpdatedEvent?.Invoke();
        }

        public static implicit operator T(Setting<T> setting)
        {
            return setting.value;
        }
    }
}
