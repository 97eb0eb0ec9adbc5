/*
 * Settings window that pauses the game while it is open: Open sets the time scale to 0 and Close
 * sets it back to 1. Its buttons toggle sound and vibration stored in GameDataManager, restart the
 * current level, return to the start screen, open the tip or the ad prompt, and share a
 * screenshot.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Setting : WindowBase
{
    #region public field
    //音樂
    public Image m_Sound;
    //震動
    public Image m_Shake;

    public Text m_TipText;
    public Text m_RestartText;
    public Text m_OtherText;

    //Sprite
    public Sprite[] m_SoundSprites;
    public Sprite[] m_ShakeSprites;
    #endregion

    /// <summary>
    /// Starts at -1, so the first Open refreshes the texts unless GameDataManager.Language is
    /// itself -1.
    /// </summary>
    private int m_LanguageNow = -1;

    public override void Open()
    {
        base.Open();

        Time.timeScale = 0f;

        //NowSide
        if (GameDataManager.IsSoundOn)
            m_Sound.sprite = m_SoundSprites[0];
        else
            m_Sound.sprite = m_SoundSprites[1];
        if (GameDataManager.IsShakeOn)
            m_Shake.sprite = m_ShakeSprites[0];
        else
            m_Shake.sprite = m_ShakeSprites[1];

        //語言是否有更新,需要重新初始化介面。ps. 如果操作過程中切換語言，按X離開設定視窗後，會更新語言。
        if (m_LanguageNow != GameDataManager.Language)
            RefreshLanguage();
    }

    public void RefreshLanguage()
    {
        m_TipText.SetText(LanguageID.BtnGetAnswer);
        m_RestartText.SetText(LanguageID.BtnReStart);
        m_OtherText.SetText(LanguageID.BtnOtherLevel);

        m_LanguageNow = GameDataManager.Language;
    }
    public override void Close()
    {
        base.Close();

        Time.timeScale = 1f;
    }
    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Players who own every answer see the tip directly, and all others get the watch-ad
        // prompt.
        if (GameDataManager.GetAllAnswer)
        {
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowWatchAd();
        }
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        LevelManager.Instance.OpenLevel(LevelManager.Instance.m_LevelNow.m_LevelName);
        this.Close();
    }
    public void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        GameManager.Instance.BackToStart();
        this.Close();
    }

    public void Btn_Sound()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        if (GameDataManager.IsSoundOn)
        {
            GameDataManager.IsSoundOn = false;
            m_Sound.sprite = m_SoundSprites[1];
            // The volume moves together with the saved flag, so the setting and the actual audio
            // stay in step.
            SoundManager.Instance.SetSoundVolume(0f);
        }
        else
        {
            GameDataManager.IsSoundOn = true;
            m_Sound.sprite = m_SoundSprites[0];
            SoundManager.Instance.SetSoundVolume(1f);
        }
    }
    public void Btn_Shake()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        if (GameDataManager.IsShakeOn)
        {
            GameDataManager.IsShakeOn = false;
            m_Shake.sprite = m_ShakeSprites[1];
        }
        else
        {
            GameDataManager.IsShakeOn = true;
            m_Shake.sprite = m_ShakeSprites[0];
            // Turning vibration on vibrates once as feedback; turning it off does not.
            MyUtility.Shake();
        }
    }

    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);

        // The window hides itself so it stays out of the screenshot. The delays use real time
        // because the time scale is 0 while this window is open, which would stall scaled delays.
        this.gameObject.SetActive(false);
        CoroutineManager.Instance.DelayStartRealTime(0.1f, () =>
        {
            ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
            // The second wait gives the capture time before sharing, after which the window shows
            // again.
            CoroutineManager.Instance.DelayStartRealTime(0.1f, () =>
            {
                MyUtility.Share(String.Empty, String.Empty);
                this.gameObject.SetActive(true);
            });
        });
    }

}
