using System.IO;
using Pelsara.Sharing;
using UnityEngine;
using Xunit;

public class ShareTests
{
    [Fact]
    public void ShareStartsTheChooserWithTextAndPhoto()
    {
        TestGame.Load();
        string photo = Path.GetTempFileName();
        var intent = Share(photo);
        Assert.Contains(intent.Calls, c => c.Key == "putExtra" && (string)c.Value[0] == "android.intent.extra.TEXT" && (string)c.Value[1] == "Look at my pet!");
        Assert.Contains(intent.Calls, c => c.Key == "setType" && (string)c.Value[0] == "image/png");
        // From Android 7 the photo goes as a content URI of the app's file provider.
        var stream = (AndroidJavaObject)intent.Calls.Find(c => c.Key == "putExtra" && (string)c.Value[0] == "android.intent.extra.STREAM").Value[1];
        Assert.Equal(Application.identifier + ".fileprovider", stream.Arguments[1]);

        // A photo that is not there goes out as the text alone.
        File.Delete(photo);
        intent = Share(photo);
        Assert.Contains(intent.Calls, c => c.Key == "putExtra" && (string)c.Value[0] == "android.intent.extra.TEXT");
        Assert.DoesNotContain(intent.Calls, c => c.Key == "setType" || c.Key == "putExtra" && (string)c.Value[0] == "android.intent.extra.STREAM");
    }

    /// Shares the photo and returns the intent of the chooser that the share started.
    static AndroidJavaObject Share(string photo)
    {
        SharePlugin.Instance.Share("Share", "Look at my pet!", "My pet", photo);
        Engine.RunFrame();
        Engine.RunFrame();

        var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        var start = activity.Calls[activity.Calls.Count - 1];
        Assert.Equal("startActivity", start.Key);
        var chooser = (AndroidJavaObject)start.Value[0];
        Assert.Equal("My pet", chooser.Arguments[1]);
        return (AndroidJavaObject)chooser.Arguments[0];
    }
}
