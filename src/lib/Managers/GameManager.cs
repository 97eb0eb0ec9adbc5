/*
 * Bootstraps the game as a singleton. Awake sets application options and starts asynchronous loads
 * for every AssetBundleNames value. A coroutine then waits for loading to finish before running
 * Init. Init builds the UI root, initialises the managers and opens the start window. The
 * remaining methods switch between the start screen and levels by opening and closing windows
 * around LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    private void Awake()
    {
        // Instance is set before any loading starts, so other components can reach the manager as
        // soon as Awake has run.
        Instance = this;

        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        Application.runInBackground = true;

        AssetBundleManager.Instance.Init();

        var names = (AssetBundleNames[])System.Enum.GetValues(typeof(AssetBundleNames));
        for (int i = 0; i < names.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync(names[i]);
        }

        StartCoroutine(WaitForLoadAllAssetBundles());
    }
    public void Init()
    {
        // The UI root is created first; the start window and the main background music are
        // requested only after WindowManager and SoundManager have been initialised.
        GameObject uiRoot = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot"));
        uiRoot.GetComponent<UIRoot>().Init();
        GameDataManager.Init();
        LanguageManager.Instance.Init();
        SoundManager.Instance.Init();
        WindowManager.Instance.Init();
        LevelManager.Instance.Init();
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
        GarbeNixManager.Instance.Init();
    }
    public void StartMission(int LevelIndex)
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        // The index is cast straight to LevelName, so callers must pass values that match that
        // enum's numbering.
        LevelManager.Instance.OpenLevel((LevelName)(LevelIndex));
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
    }
    /// <summary>
    /// Unlike StartMission, this switches levels without opening or closing any window, for use
    /// while the bag and common windows are already open.
    /// </summary>
    public void GoTo(int LevelIndex)
    {
        LevelManager.Instance.OpenLevel((LevelName)(LevelIndex));
    }
    public void BackToStart()
    {
        LevelManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }
    IEnumerator WaitForLoadAllAssetBundles()
    {
        // Yields one frame at a time until the asset bundle manager reports loading has finished,
        // so Init never reads an unloaded bundle.
        while (AssetBundleManager.Instance.IsLoadAssetBundle)
        {
            yield return 0;
        }
        Init();
    }
}
