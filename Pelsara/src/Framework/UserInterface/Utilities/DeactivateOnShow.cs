/*
 * Deactivates its GameObject when notified that a window shows.
 */
using UnityEngine;

namespace Pelsara.Framework.UserInterface.Utilities
{
    public class DeactivateOnShow : MonoBehaviour, IOnWindowShow
    {
        public void OnWindowShow()
        {
            gameObject.SetActive(false);
        }
    }
}
