using System.Collections;
using UnityEngine;
using Pelsara.Framework.Routines;

namespace Pelsara.Sharing
{
    public class AndroidSharePlugin : ISharePlugin
    {
        public AndroidSharePlugin() { }

        public void Share(string requestText, string messageText, string subjectTitle, string filePath)
        {
            // Share returns before the chooser opens, because the coroutine must wait for the file
            // load first.
            Routine.Start(ShareEnumerator(requestText, messageText, subjectTitle, filePath));
        }

        private IEnumerator ShareEnumerator(string requestText, string messageText, string subjectTitle, string filePath)
        {
            WWW www = new WWW("file://" + filePath);

            yield return www;

            bool canShareImage = true;

            // If the load fails or reading the bytes throws, the share still goes out as subject and
            // text, with no stream or type set.
            try
            {
                byte[] bytes = www.bytes;
            }
            catch (System.Exception)
            {
                canShareImage = false;
            }

            // A reported request error also drops the attachment, even when reading the bytes did
            // not throw.
            if (!string.IsNullOrEmpty(www.error))
            {
                canShareImage = false;
            }

            AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            if (canShareImage)
            {
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject;

                AndroidJavaClass versionClass = new AndroidJavaClass("android.os.Build$VERSION");
                int  androidSdk = versionClass.GetStatic<int>("SDK_INT");

                if (androidSdk >= 24)
                {
                    int flagGrantReadUriPermission = intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
                    intentObject.Call<AndroidJavaObject>("setFlags", flagGrantReadUriPermission);

                    AndroidJavaObject uriPath = new AndroidJavaObject("java.io.File", filePath);
                    AndroidJavaClass fileProviderClass = new AndroidJavaClass("android.support.v4.content.FileProvider");

                    // The authority is the app identifier plus ".fileprovider", so identifier a.b
                    // gives a.b.fileprovider.
                    uriObject = fileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, Application.identifier + ".fileprovider", uriPath);
                }
                else
                {
                    uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePath);
                }

                // EXTRA_STREAM specifies that the intent sends data, in our case the file URI.
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                intentObject.Call<AndroidJavaObject>("setType", "image/png");
            }

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subjectTitle);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), messageText);

            // The chooser title reuses subjectTitle; subject and text extras are set whether or
            // not the image was attached.
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subjectTitle);

            currentActivity.Call("startActivity", jChooser);
        }
    }
}
