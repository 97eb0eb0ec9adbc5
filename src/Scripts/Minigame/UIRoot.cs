/*
 * Sets up the singleton UI root. It sizes full-screen panels to the screen's aspect and builds
 * reusable, paused DOTween tweens for a loading spinner, a floating message, a pop-up scale-in and
 * a black overlay fade. Init must run before any other method, because they all use the references
 * and tweens it creates. The loading background serves both the loading screen and the black fade,
 * so the loading and black methods all drive its color and input blocking. The tweens are not
 * auto-killed, so they can be restarted or reversed many times.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    public Image m_LoadingBg;
    public Image m_LoadingSign;

    public Image m_FloatingBg;
    public Image m_PopCloseTrigger;
    public Text m_FloatingText;

    public RectTransform[] m_FullScreenTrans;

    /// <summary>
    /// 所有UI圖片的父物件
    /// </summary>
    public Canvas m_Canvas { get; private set; }

    public GraphicRaycaster m_UIRaycaster { get; private set; }

    public RectTransform m_LevelPanel;
    private RectTransform m_FloatingTrans;
    private RectTransform m_FloatingTextTrans;

    public Vector3 m_FullScreenScale { get; private set; }

    public Vector2 m_FullScreenSize { get; private set; }
    public float m_AdScale { get; private set; }

    private Tweener m_LoadingSignTweener;
    private Sequence m_FloatingTweener;

    public RectTransform[] m_WindowPanels;
    public RectTransform m_PopPanel;

    private Tweener m_PopOpenTweener;

    private Tweener m_HideBlackTweener;

    #region Unity

    /// <summary>
    /// Must be called explicitly, since it is not a Unity callback; it also assigns Instance.
    /// </summary>
    public void Init()
    {
        Instance = this;

        m_Canvas = GetComponent<Canvas>();

        m_FloatingTrans = m_FloatingBg.rectTransform;
        m_FloatingTextTrans = m_FloatingText.rectTransform;

        // Throws if the RegionResolution/UIs child path is missing.
        m_UIRaycaster = transform.Find("RegionResolution").Find("UIs").GetComponent<GraphicRaycaster>();

        var mCanvasScaler = GetComponent<CanvasScaler>();

        var Width = Screen.width;
        var Height = Screen.height;

        var HeightScale = Height / mCanvasScaler.referenceResolution.y;
        var WidthScale = Width / mCanvasScaler.referenceResolution.x;

        // Fits to the tighter axis. Example: a 1080x1920 reference on a 1080x2400 screen gives
        // WidthScale 1 and HeightScale 1.25, so width is matched. tmpScale is then
        // 2400/(1920*1)=1.25, and the full-screen size becomes 1080x2400 canvas units.
        if (HeightScale >= WidthScale)
        {
            m_AdScale = WidthScale;
            mCanvasScaler.matchWidthOrHeight = 0;
            var tmpScale = Height / (mCanvasScaler.referenceResolution.y * WidthScale);
            m_FullScreenScale = new Vector2(1, tmpScale);
            m_FullScreenSize = new Vector2(mCanvasScaler.referenceResolution.x, tmpScale * mCanvasScaler.referenceResolution.y);
        }
        else
        {
            //以高度為基準
            m_AdScale = HeightScale;
            mCanvasScaler.matchWidthOrHeight = 1;
            var tmpScale = Width / (mCanvasScaler.referenceResolution.x * HeightScale);
            m_FullScreenScale = new Vector2(tmpScale, 1);
            m_FullScreenSize = new Vector2(tmpScale * mCanvasScaler.referenceResolution.x, mCanvasScaler.referenceResolution.y);
        }
        // Stretches each listed panel to the computed canvas size, so it covers the whole screen
        // and not just the reference area.
        for (int i = 0; i < m_FullScreenTrans.Length; i++)
        {
            m_FullScreenTrans[i].sizeDelta = m_FullScreenSize;
        }

        // Makes one full turn every 2 seconds, looping forever. Playing shows the spinner and
        // blocks input; pausing hides it and unblocks input.
        m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2f, RotateMode.FastBeyond360)
            .OnPlay(() =>
            {
                m_LoadingSign.enabled = true;
                m_LoadingBg.raycastTarget = true;
            })
            .OnPause(() =>
            {
                m_LoadingSign.enabled = false;
                m_LoadingBg.raycastTarget = false;
            })
            .SetEase(Ease.Linear)
            .SetAutoKill(false)
            .SetLoops(-1, LoopType.Restart)
            .Pause();

        // Floats the message up 100 units while fading the background and text over 2 seconds.
        // SetUpdate(true) makes it ignore Time.timeScale.
        m_FloatingTweener = DOTween.Sequence()
             .Append(m_FloatingTrans.DOLocalMoveY(100f, 2f).SetEase(Ease.Linear))
             .Insert(0, m_FloatingBg.DOFade(0, 2f).SetEase(Ease.Linear))
             .Insert(0, m_FloatingText.DOFade(0, 2f).SetEase(Ease.Linear))
             .SetUpdate(true)
             .SetAutoKill(false)
             .Pause();

        m_PopOpenTweener = m_PopPanel.DOScale(Vector3.one, .3f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();

        // Completing the fade at once leaves the background transparent. Playing this tween
        // backwards therefore fades to black, and playing it forwards fades out.
        m_HideBlackTweener = m_LoadingBg.DOFade(0, 1).SetAutoKill(false);
        m_HideBlackTweener.Complete();
        m_LoadingBg.enabled = true;
    }

    #endregion Unity

    #region Loading

    public void ShowFloatingText(LanguageID LanguageID)
    {
        m_FloatingText.SetText(LanguageID);
        // The background takes the text's preferred size plus 50 units of padding horizontally and
        // 20 vertically.
        m_FloatingTextTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50f, 0f);
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingTextTrans.sizeDelta.x, m_FloatingText.preferredHeight + 20f);
        // Restart replays from the beginning even if an earlier message is still floating.
        m_FloatingTweener.Restart(true);
    }

    public void ShowFloatingText(string Str)
    {
        m_FloatingText.text = Str;
        m_FloatingTextTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50f, 0f);
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingTextTrans.sizeDelta.x, m_FloatingText.preferredHeight + 20f);
        m_FloatingTweener.Restart(true);
    }

    public void ShowTransLoading()
    {
        // A 40% black backdrop over visible content, unlike the opaque black used by ShowLoading.
        m_LoadingBg.color = new Color(0, 0, 0, 0.4f);
        m_LoadingBg.raycastTarget = true;
        m_LoadingSignTweener.Restart();
    }

    public void ShowLoading()
    {
        m_LoadingBg.color = Color.black;
        m_LoadingBg.raycastTarget = true;
        m_LoadingSignTweener.Restart(true);
    }

    public void CloseLoading(bool RightNow = true)
    {
        // Pausing a playing spinner fires its OnPause callback, which hides it.
        m_LoadingSignTweener.Pause();
        m_LoadingBg.raycastTarget = false;
        if (RightNow)
        {
            m_LoadingBg.color = Color.clear;
        }
        else
        {
            // Fades out over one second instead of clearing at once.
            m_HideBlackTweener.Restart();
        }
    }

    public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        m_LoadingBg.color = Color.clear;
        m_LoadingBg.raycastTarget = true;
        if (RightNow)
        {
            m_LoadingBg.color = Color.black;
            FinishCallBack?.Invoke();
        }
        else
        {
            m_HideBlackTweener.Pause();
            // OnRewind replaces any earlier rewind callback, so only the latest caller is notified
            // once the fade reaches full black.
            m_HideBlackTweener.OnRewind(FinishCallBack);
            m_HideBlackTweener.PlayBackwards();
        }
    }

    public void HideBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        m_LoadingBg.raycastTarget = false;
        if (RightNow)
        {
            m_LoadingBg.color = Color.clear;
            FinishCallBack?.Invoke();
        }
        else
        {
            // Pausing first stops a fade that may be running in the other direction.
            m_HideBlackTweener.Pause();
            // Replaces any earlier completion callback with this caller's.
            m_HideBlackTweener.OnComplete(FinishCallBack);
            m_HideBlackTweener.PlayForward();
        }
    }
    #endregion

    #region Pops

    public void ShowPops()
    {
        // The close trigger is enabled only while a pop-up is shown.
        m_PopCloseTrigger.enabled = true;
        m_PopOpenTweener.Restart(true);
    }

    public void HidePops()
    {
        m_PopCloseTrigger.enabled = false;
        // Snaps the pop-up back to its pre-open scale instantly, with no closing animation.
        m_PopOpenTweener.Rewind(true);
    }

    public void Btn_ClosePop()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Plays the notice sound, then hands the actual closing to the level manager.
        LevelManager.Instance.ClosePop();
    }
    #endregion
}
