/*
 * Shows the level result: pauses the game, takes a screenshot, then opens with a success or
 * failure title whose letters drop in one by one. RefreshLanguage builds those letter animations,
 * index 0 for success and 1 for failure, and Open rebuilds them only when the language has
 * changed. Success and Failed pick which set to show; the buttons go to the next level, restart,
 * back to start, an answer tip or share.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Result : WindowBase
{
    public Image m_Bg;
    public Image[] m_Chs;
    public Text m_NextText;
    public Text m_RestartText;
    public Text m_TipText;
    public Text m_OtherText;
    public Text m_SampleText;

    public GameObject[] m_ResultGos;
    public GameObject m_NextGo;
    public GameObject m_TextPrefab;
    private RectTransform[] m_SuccessResultTrans;
    private RectTransform[] m_FailedResultTrans;

    public RectTransform[] m_ResultContents;
    private Sequence[] m_ResultTween;

    public Color[] m_BgColors =new Color[]{ new Color(0.96f, 0.58f, 0.44f), new Color(0.55f, 0.78f, 0.96f) };

    private int m_LevelMax;
    /// <summary>
    /// Language the letter animations were built for; -1 means not built yet for any language.
    /// </summary>
    private int m_LanguageNow = -1;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Number of LevelName values, used to hide Next after the last level.
        m_LevelMax = System.Enum.GetValues(typeof(LevelName)).Length;
        gameObject.SetActive(false);
    }

    public override void Open()
    {
        // The game is paused while this window is up; Close sets the time scale back to 1.
        Time.timeScale = 0;
        if (m_LanguageNow != GameDataManager.Language)
            RefreshLanguage();
        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        CoroutineManager.Instance.DelayStart(() =>
        {
            // Captured before base.Open so the image shows the level without this window; the
            // second delay opens it afterwards.
            ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
            CoroutineManager.Instance.DelayStart(() =>
            {
                base.Open();
                GarbeNixManager.Instance.showBanner("BANNER_AD_2");
            });
        });
    }

    public override void Close()
    {
        base.Close();
        Time.timeScale = 1;
    }

    public void RefreshLanguage()
    {
        m_NextText.SetText(LanguageID.BtnNextLevel);
        m_RestartText.SetText(LanguageID.BtnReStart);
        m_OtherText.SetText(LanguageID.BtnOtherLevel);
        m_TipText.SetText(LanguageID.BtnGetAnswer);
        
        // On a rebuild the old sequences are killed and their letter objects destroyed before new
        // ones are made.
        if (m_ResultTween != null && m_ResultTween[0] != null)
        {
            m_ResultTween[0].Kill();
            m_ResultTween[1].Kill();
            for (int i = 0; i < m_SuccessResultTrans.Length; i++)
            {
                Destroy(m_SuccessResultTrans[i].gameObject);
            }
            for (int i = 0; i < m_FailedResultTrans.Length; i++)
            {
                Destroy(m_FailedResultTrans[i].gameObject);
            }
        }else
            m_ResultTween = new Sequence[2];

        // SetUpdate(true) is needed because Time.timeScale is already 0 when these play.
        m_ResultTween[0] = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);
        m_ResultTween[1] = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);

        var resultStr = LanguageManager.Instance.GetString(LanguageID.ResultSuccess);
        m_SampleText.text = resultStr;
        m_SuccessResultTrans = new RectTransform[resultStr.Length];
        // The hidden sample text measures the whole title so the container width fits it.
        m_ResultContents[0].sizeDelta = new Vector2(m_SampleText.preferredWidth, 100);
        float x = 0;
        // Each letter falls for time and starts half a time after the previous one; with total T
        // and 4 letters, each lasts T/4, starts every T/8, and the last ends at 5T/8.
        float time = AppConst.ResultTitleTime / resultStr.Length;
        float allTime = time / 2;
        for (int i = 0; i < resultStr.Length; i++)
        {
            var chTrans = GameObject.Instantiate(m_TextPrefab).GetComponent<RectTransform>();
            chTrans.SetParent(m_ResultContents[0], false);
            var chText = chTrans.GetComponent<Text>();
            chText.text = resultStr[i].ToString();

            // Letters sit side by side from x 0, each at its measured width, starting 300 above
            // their rest height of 0.
            chTrans.anchoredPosition = new Vector2(x,300);
            x += chText.preferredWidth;
            m_SuccessResultTrans[i] = chTrans;
        }
        for (int i = 0; i < m_SuccessResultTrans.Length; i++)
        {
            m_ResultTween[0].Insert(i * allTime, m_SuccessResultTrans[i].DOAnchorPosY(0, time).SetEase(Ease.OutBack));
        }
        resultStr = LanguageManager.Instance.GetString(LanguageID.ResultFailed);
        m_SampleText.text = resultStr;
        m_FailedResultTrans = new RectTransform[resultStr.Length];
        m_ResultContents[1].sizeDelta = new Vector2(m_SampleText.preferredWidth, 100);
        x = 0;
        time = AppConst.ResultTitleTime / resultStr.Length;
        allTime = time / 2;
        for (int i = 0; i < resultStr.Length; i++)
        {
            var chTrans = GameObject.Instantiate(m_TextPrefab).GetComponent<RectTransform>();
            chTrans.SetParent(m_ResultContents[1], false);
            var chText = chTrans.GetComponent<Text>();
            chText.text = resultStr[i].ToString();

            chTrans.anchoredPosition = new Vector2(x, 300);
            x += chText.preferredWidth;
            m_FailedResultTrans[i] = chTrans;
        }
        for (int i = 0; i < m_FailedResultTrans.Length; i++)
        {
            m_ResultTween[1].Insert(i * allTime, m_FailedResultTrans[i].DOAnchorPosY(0, time).SetEase(Ease.OutBack));
        }
        // Cleared so the measuring text shows nothing on screen.
        m_SampleText.text = string.Empty;
        m_LanguageNow = GameDataManager.Language;
    }

    public void Failed(bool ShowText,bool FlipAnim)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_failed);
        m_ResultGos[0].SetActive(false);
        m_ResultGos[1].SetActive(true);
        // The two m_Chs images swap roles between Success and Failed, so the same FlipAnim value
        // shows opposite images in each.
        if (FlipAnim)
        {
            m_Chs[0].enabled = false;
            m_Chs[1].enabled = true;
        }
        else
        {
            m_Chs[0].enabled = true;
            m_Chs[1].enabled = false;
        }
        m_Bg.color = m_BgColors[1];
        // The other title is rewound so only one set of letters is ever shown; with ShowText false
        // this title is also rewound, leaving its letters at their start position.
        m_ResultTween[0].Rewind();
        if (ShowText)
            m_ResultTween[1].Restart();
        else
            m_ResultTween[1].Rewind();
    }

    public void Success(bool ShowText = true, bool FlipAnim = false)
    {
        //更新关卡进度
        SoundManager.Instance.PlayEffect(SoundName.ui_success);
        // Progress is saved as the index after the current level.
        GameDataManager.LevelNow = (int)LevelManager.Instance.m_LevelNow.m_LevelName + 1;
        m_ResultGos[0].SetActive(true);
        m_ResultGos[1].SetActive(false);
        if (FlipAnim)
        {
            m_Chs[0].enabled = true;
            m_Chs[1].enabled = false;
        }
        else
        {
            m_Chs[0].enabled = false;
            m_Chs[1].enabled = true;
        }
        m_Bg.color = m_BgColors[0];
        m_ResultTween[1].Rewind();
        if (ShowText)
            m_ResultTween[0].Restart();
        else
            m_ResultTween[0].Rewind();
        // With 10 levels, finishing index 9 gives 10 >= 10, so Next is hidden.
        if ((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1 >= m_LevelMax)
        {
            m_NextGo.SetActive(false);
        }
        else
            m_NextGo.SetActive(true);
    }

    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        LevelManager.Instance.OpenLevel((LevelName)((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1));
        Close();
    }

    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // With the answers flag set the tip window opens directly; otherwise the player is first
        // asked to watch an ad.
        if (GameDataManager.GetAllAnswer)
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowWatchAd();
        }
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        LevelManager.Instance.OpenLevel(LevelManager.Instance.m_LevelNow.m_LevelName);
        Close();
    }

    public void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        GameManager.Instance.BackToStart();
        Close();
    }

    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        MyUtility.Share(string.Empty, string.Empty);
    }
}
