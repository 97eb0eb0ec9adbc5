/*
 * Shows a modal message with either a single OK button or a Yes/No pair, filled in by ShowWatchAd
 * or ShowConnectionFailed. Each Show method first calls OpenCWOk or OpenCWYesNo, which clear every
 * callback, and only then assigns its own callbacks. The button handlers close the window before
 * running the callbacks.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_CW : WindowBase
{
    public Text m_CWTitleText;
    public Text m_CWContent;

    public Text m_CWOKText;
    public Text m_CWYesText;
    public Text m_CWNoText;

    public RectTransform m_ScaleTrans;

    public GameObject m_CWYNGo;
    public GameObject m_CWOkGo;

    internal Action m_YesCallback;
    internal Action m_CancelCallback;
    internal Action m_CloseCallback;

    private Tweener m_Tweener;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // SetUpdate(true) lets the pop-in play while Time.timeScale is 0, as it is when the result
        // window opens this dialog.
        m_Tweener = m_ScaleTrans.DOScale(Vector3.one, 0.15f).SetUpdate(true).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
    }

    public override void Open()
    {
        base.Open();
        m_Tweener.Restart();
        SoundManager.Instance.PlayEffect(SoundName.ui_alert);
    }

    public void Btn_CWYes()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Closing first means a callback that opens another window is not hidden by this close;
        // m_CloseCallback runs after the button-specific one.
        Close();
        if (m_YesCallback != null)
            m_YesCallback();
        if(m_CloseCallback!=null)
            m_CloseCallback();
    }

    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        Close();
        if (m_CancelCallback != null)
            m_CancelCallback();
        if (m_CloseCallback != null)
            m_CloseCallback();
    }

    private void OpenCWOk()
    {
        m_CWOKText.SetText(LanguageID.BtnYes);

        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);
        // Clears callbacks left from an earlier message so they cannot fire for this one.
        m_YesCallback = m_CancelCallback = null;
        m_CloseCallback = null;
    }

    private void OpenCWYesNo()
    {
        m_CWYesText.SetText(LanguageID.BtnYes);
        m_CWNoText.SetText(LanguageID.BtnNo);

        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);
        m_YesCallback = m_CancelCallback = null;
        m_CloseCallback = null;
    }

    public void ShowWatchAd()
    {
        m_CWTitleText.text = string.Empty;
        m_CWTitleText.SetText(LanguageID.WatchAdTitle);
        m_CWContent.SetText(LanguageID.WatchAdContent);
        OpenCWYesNo();
        // Assigned after OpenCWYesNo, which would otherwise wipe it.
        m_YesCallback = () =>
         {
             GarbeNixManager.Instance.ShowReward();
         };
    }

    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(LanguageID.NetErrorTitle);
        m_CWContent.SetText(LanguageID.NetErrorContent);
        OpenCWOk();
    }
}
