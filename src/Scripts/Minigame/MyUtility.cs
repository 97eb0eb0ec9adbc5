/*
 * Static helpers that pass vibration and share requests to a native Android class, creating and
 * disposing the Java class handle on each call.
 */
using UnityEngine;

public class MyUtility
{
    public static void Shake(int type = 0)
    {
        if (!GameDataManager.IsShakeOn) return;

        using (var unityTool = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            unityTool.CallStatic("Shake");
        }
    }

    public static void Share(string title = "", string url = "")
    {
        // Only the screenshot path is passed on; nothing here writes that file.
        string imagePath = Application.persistentDataPath + "/ScreenShot.jpg";
        using (var unityTool = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            unityTool.CallStatic("Share", title, url, imagePath);
        }
    }
}
