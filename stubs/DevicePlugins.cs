// Stand-ins for the outside pieces that the scripts call and that can't be had here: the native
// share plug-in, the Facebook app query and the cloud key-value store.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Stand-in for the native share plug-in: no share sheet here, so it logs what it would share.</summary>
public class NativeShare : MonoBehaviour
{
    // The game's link, as the scene sets it.
    public string link;

    public void ShareLink()
    {
        Debug.Log("Share sheet: " + link);
    }

    public void ShareScreenshotWithText(string text)
    {
        string path = Application.persistentDataPath + "/share.png";
        ScreenCapture.CaptureScreenshot(path);
        Debug.Log("Share sheet: " + text + " " + path);
    }
}

/// <summary>Stand-in for the device query of the Facebook plug-in: no such app here.</summary>
public static class NativeFacebook
{
    public static bool IsFacebookAppInstalled()
    {
        return false;
    }
}

/// <summary>Stand-in for the cloud key-value store: no such service here, so it keeps the values in memory.</summary>
public static class CloudStore
{
    public static Dictionary<string, object> Values = new Dictionary<string, object>();
}
