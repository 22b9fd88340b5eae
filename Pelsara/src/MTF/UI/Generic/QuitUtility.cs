using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    public static class QuitUtility
    {
        /// <summary>
        /// Quits the game; the save file is written as the application quits.
        /// </summary>
        public static void QuitApplication()
        {
            Application.Quit();
        }
    }
}
