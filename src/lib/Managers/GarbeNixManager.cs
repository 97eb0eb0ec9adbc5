/*
 * Singleton that forwards calls by method name to static methods of an Android Java class.
 * Pressing Escape calls onExit there, and the two callback methods act on strings sent back.
 */
using UnityEngine;

public class GarbeNixManager : MonoBehaviour {
    private static GarbeNixManager m_Instance;
    public static GarbeNixManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("GarbeNixManager");
                m_Instance = obj.AddComponent<GarbeNixManager>();
            }
            return m_Instance;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnExit();
        }
    }

    public void Init()
    {
        CallAndroid("init", "YOUR_APP_KEY", "YOUR_APP_SECRET", "http://ads.example/server/p.php", "0", "http://ads.example", "VIDEO_AD_1", "MIXED_AD_1");
    }

    public void showBanner(string adID) {
        CallAndroid("showBanner", adID);
    }

    public void ShowInter()
    {
        CallAndroid("showInter");
    }

    public void ShowReward()
    {
        CallAndroid("showReward");
    }

    public void OnExit()
    {
        CallAndroid("onExit");
    }

    /// <summary>
    /// Each string becomes one argument of the static call; with no strings, the Java method is
    /// called without arguments.
    /// </summary>
    private void CallAndroid(string methodName, params string[] parameters)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.talletra.dontcheatly.MainActivity");

        jc.CallStatic(methodName, parameters);
    }

    /// <summary>
    /// Opens the tip window only for the exact string "1".
    /// </summary>
    public void RewardCallBack(string info) {
        if (info.Equals("1"))
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
    }

    public void QuitCallBack(string info)
    {
        // The argument is ignored, and any call quits.
        Application.Quit();
    }
}
