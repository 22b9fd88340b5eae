using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Environments.Buttons
{
    /// <summary>
    /// A tappable spot in the 3D environment. One owner at a time activates it with a click
    /// callback; taps do nothing while it is inactive.
    /// </summary>
    public class EnvironmentButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Collider buttonCollider;

        private object owner;
        private Action onClick;

        public bool IsActive => owner != null;
        public object Owner => owner;

        /// <summary>
        /// Half the size of the collider's world bounds; zero without a collider.
        /// </summary>
        public Vector3 ColliderExtents
        {
            get
            {
                Collider c = buttonCollider != null ? buttonCollider : GetComponent<Collider>();
                return c != null ? c.bounds.extents : Vector3.zero;
            }
        }

        /// <summary>
        /// A new owner takes the button over from the previous one.
        /// </summary>
        public void Activate(object owner, Action onClick)
        {
            this.owner = owner;
            this.onClick = onClick;
        }

        /// <summary>
        /// Only the current owner can deactivate the button.
        /// </summary>
        public void Deactivate(object owner)
        {
            if (!Equals(this.owner, owner))
            {
                Debug.LogWarning("EnvironmentButton deactivated by an object that does not own it", this);
                return;
            }

            this.owner = null;
            onClick = null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive)
                onClick();
        }
    }
}
