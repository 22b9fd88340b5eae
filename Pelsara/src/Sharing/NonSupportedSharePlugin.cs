/*
 * Fallback used outside Android player builds: logs the share contents as a warning and asks Unity
 * to open filePath as a URL.
 */
using UnityEngine;

namespace Pelsara.Sharing
{
    public class NonSupportedSharePlugin : ISharePlugin
    {
        public NonSupportedSharePlugin() { }

        public void Share(string requestText, string messageText, string subjectTitle, string filePath)
        {
            Debug.LogWarning("Sharing on non-supported platform: " + subjectTitle + " - " + messageText + " File: " + filePath);
            Application.OpenURL(filePath);
        }
    }
}
