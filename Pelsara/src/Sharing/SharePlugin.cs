using UnityEngine;

namespace Pelsara.Sharing
{
    public static class SharePlugin
    {
        private static ISharePlugin instance = null;

        /// <summary>
        /// Built on first read, and the same object is returned after that.
        /// </summary>
        public static ISharePlugin Instance
        {
            get
            {
                if (instance == null)
                {
                    CreateInstance();
                }
                return instance;
            }
        }

        private static void CreateInstance()
        {
#if UNITY_ANDROID && !UNITY_EDITOR
            instance = new AndroidSharePlugin();
#else
            instance = new NonSupportedSharePlugin();
#endif
        }
    }
}
