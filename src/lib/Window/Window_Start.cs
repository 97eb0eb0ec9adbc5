/*
 * Start screen that pages through levels on two overlapping cards, with m_SideIndex alternating
 * between 0 and 1 to pick the current card. Each next or previous press finishes any running
 * tweens, moves the level index, animates one card out and back while reordering it, then writes
 * the new level's text on the current card. Open re-reads the unlocked level and the language only
 * when they changed since the last open.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{

    private int m_LevelIndex = -1;
    private int m_LanguageNow = -1;
    /// <summary>
    /// Holds the LevelNow seen at the last refresh; the starting value of -1 makes the first Open
    /// refresh the cards.
    /// </summary>
    private int m_UnlockLevelMax = -1;

    #region public field
    public Image m_Title;
    public Image m_Next;
    public Image m_Pre;
    public Image[] m_Sign;

    public Text[] m_ExamText;
    public RectTransform[] m_ExamTrans;
    private Tweener[] m_NextTweeners; //0-side,1-other side
    private Tweener[] m_PreTweeners; //0-side,1-other side

    public GameObject m_SafeGo;
    #endregion
    #region private field

    private int m_SideIndex;
    private int m_LevelMax;
    #endregion

    #region public
    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // Count of LevelName members; an index equal to this count means the thanks card after the
        // last level.
        m_LevelMax = Enum.GetValues(typeof(LevelName)).Length;

        // These are reusable tweens kept alive by SetAutoKill(false) and paused until Restart.
        // Each one moves a card to an offset and back in two 0.1s yoyo steps, and after each step
        // it sends the card behind the other card (next) or in front of it (previous).
        m_NextTweeners = new Tweener[2];
        m_PreTweeners = new Tweener[2];

        //Next
        m_NextTweeners[0] = m_ExamTrans[0].DOAnchorPos(new Vector2(-111f, 193f), 0.1f).SetAutoKill(false).SetLoops(2, LoopType.Yoyo).OnStepComplete(() =>
        {
            m_ExamTrans[0].SetAsFirstSibling();
        }).Pause();
        m_NextTweeners[1] = m_ExamTrans[1].DOAnchorPos(new Vector2(-111f, 193f), 0.1f).SetAutoKill(false).SetLoops(2, LoopType.Yoyo).OnStepComplete(() =>
        {
            m_ExamTrans[1].SetAsFirstSibling();
        }).Pause();

        //Pre
        m_PreTweeners[0] = m_ExamTrans[0].DOAnchorPos(new Vector2(108f, 73), 0.1f).SetAutoKill(false).SetLoops(2, LoopType.Yoyo).OnStepComplete(() =>
        {
            m_ExamTrans[0].SetAsLastSibling();
        }).Pause();
        m_PreTweeners[1] = m_ExamTrans[1].DOAnchorPos(new Vector2(108f, 73f), 0.1f).SetAutoKill(false).SetLoops(2, LoopType.Yoyo).OnStepComplete(() =>
        {
            m_ExamTrans[1].SetAsLastSibling();
        }).Pause();


        CoroutineManager.Instance.DelayStart(1.5f, () =>
        {
            m_SafeGo.SetActive(false);
        });
    }
    public override void Open()
    {
        base.Open();

        // The page jumps to the unlocked level, clamped to the last one: with 10 levels and
        // LevelNow 10, the index becomes 9.
        if (m_UnlockLevelMax != GameDataManager.LevelNow)
        {
            m_LevelIndex = GameDataManager.LevelNow;
            if (m_LevelIndex >= m_LevelMax)
                m_LevelIndex = m_LevelMax - 1;
            RefreshLevel(m_LevelIndex, m_SideIndex);

            m_UnlockLevelMax = GameDataManager.LevelNow;
        }

        //語言是否有更新,需要重新初始化介面
        if (m_LanguageNow != GameDataManager.Language)
            RefreshLanguage();
    }
    private void RefreshLanguage()
    {
        m_LanguageNow = GameDataManager.Language;
        m_Title.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "title" + m_LanguageNow);
    }

    private void RefreshLevel(int LevelIndex, int SideIndex)
    {
        //最後一關
        if (LevelIndex >= m_LevelMax)
        {
            // Strings store line breaks as backslash plus n, so those pairs become real newlines
            // here.
            m_ExamText[SideIndex].text = LanguageManager.Instance.GetString(LanguageID.Thanks)
                                                                      .Replace("\\n", "\n");

            m_Sign[SideIndex].enabled = m_Next.enabled = false;
        }
        else
        {
            // The level is shown one-based, so index 0 reads as 1.
            m_ExamText[SideIndex].text = LanguageManager.Instance.GetString(LanguageID.Exam).Replace("[index]", (LevelIndex + 1).ToString())
                                                                                             .Replace("\\n", "\n");
            //是否已解開
            if (GameDataManager.LevelNow > LevelIndex)
            {
                // Next appears only for indexes below LevelNow, so paging can reach LevelNow but
                // not go past it.
                m_Sign[SideIndex].enabled = m_Next.enabled = true;
            }
            else
            {
                m_Sign[SideIndex].enabled = m_Next.enabled = false;
            }
        }

        if (LevelIndex <= 0)
            m_Pre.enabled = false;
        else
            m_Pre.enabled = true;
    }
    #endregion
    #region private
    #endregion

    #region public btn
    public void Btn_StartGame()
    {
        // The thanks card has no mission, so the button opens AppConst.MoreGameUrl instead.
        if (m_LevelIndex >= m_LevelMax)
        {
            Application.OpenURL(AppConst.MoreGameUrl);
        }
        else
        {
            SoundManager.Instance.PlayEffect(SoundName.ui_notice);
            GameManager.Instance.StartMission(m_LevelIndex);
        }
    }
    public void Btn_Next(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        //Stop the old
        m_NextTweeners[0].Complete();
        m_NextTweeners[1].Complete();
        m_PreTweeners[0].Complete();
        m_PreTweeners[1].Complete();

        m_LevelIndex += value;
        int next = (m_SideIndex + 1) % 2;

        // Going forward animates the current card, which ends up behind; going back animates the
        // other card, which ends up in front.
        if (value > 0)
            m_NextTweeners[m_SideIndex].Restart();
        else
            m_PreTweeners[next].Restart();

        m_SideIndex = next;
        RefreshLevel(m_LevelIndex, m_SideIndex);
    }

    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);

        ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
        CoroutineManager.Instance.DelayStart(0.1f, () =>
        {
            MyUtility.Share(String.Empty, String.Empty);
        });
    }

    public void Btn_UnLockAll()
    {
        // Both the shown index and the saved progress become m_LevelMax, which unlocks every level
        // and shows the thanks card.
        m_LevelIndex = GameDataManager.LevelNow = m_LevelMax;
        RefreshLevel(m_LevelMax, m_SideIndex);
    }

    public void Btn_Clear()
    {
        FileManager.DeleteFile("Setting");
    }

    public void Btn_OpenConsolo()
    {
        LogToScreen logToScreen = GameManager.Instance.gameObject.GetComponent<LogToScreen>();
        if (logToScreen == null)
            logToScreen = GameManager.Instance.gameObject.AddComponent<LogToScreen>();
        logToScreen.m_DrawWindow = true;
    }
    public void Btn_RemoveAd()
    {
        GameDataManager.RemoveAd = true;
    }
    public void Btn_GetAllAnswer()
    {
        GameDataManager.GetAllAnswer = true;
    }
    #endregion
}
