/*
 * Common base for levels. Open starts a 30 s countdown pointer whose completion triggers the
 * time-over failure. Success and Failed detach that completion so a finished level cannot also
 * time out, block input, and open the result window after a delay. Close stops the pointer and
 * clears panels, pops and the bag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelBase : MonoBehaviour
{
    public LevelName m_LevelName { get; private set; }

    public RectTransform[] m_FullScreenScaleTrans;
    public RectTransform m_PointerTrans;

    protected Tweener m_PointerTweener;

    public virtual void Init(LevelName LevelName)
    {
        m_LevelName = LevelName;

        // Applies the full-screen scale from UIRoot to each listed transform.
        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
            m_FullScreenScaleTrans[i].localScale = UIRoot.Instance.m_FullScreenScale;
    }

    public virtual void Open()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);

        // The pointer turns linearly to -180 degrees over 30 s; reaching it ends the level by
        // time-out.
        m_PointerTweener = m_PointerTrans.DORotate(new Vector3(0f, 0f, -180f), 30f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() => 
        {
            TimeOver();
        });
        GarbeNixManager.Instance.showBanner("BANNER_AD_1");
    }

    public virtual void Close()
    {
        m_PointerTrans.DOKill();
        gameObject.SetActive(false);
        LevelManager.Instance.CloseAllPanel();
        LevelManager.Instance.CloseAllPop();
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).ClearBag();
    }

    public void Btn_ClosePanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);

        LevelManager.Instance.ClosePanel();
    }

    public void Btn_GoToMission(int Missionindex)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice, 1f);

        GameManager.Instance.GoTo(Missionindex);
    }

    /// <summary>
    /// Freezes game time, so the result window has to be scheduled on real time to open 1 s later.
    /// </summary>
    public void TimeOver()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_timeOver, 1f);
        Time.timeScale = 0f;
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        CoroutineManager.Instance.DelayStartRealTime(1f, () => 
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed(true, false);
        });
    }

    /// <summary>
    /// Clearing OnComplete stops the countdown from calling TimeOver after this. With ignoreTime,
    /// the delay uses real time and still runs while timeScale is 0.
    /// </summary>
    public void Failed(float Time = 2f,bool ShowText = true, bool FlipAnim = false, bool ignoreTime = false)
    {
        m_PointerTweener.OnComplete(null);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        (ignoreTime ? (System.Action<float, System.Action>)CoroutineManager.Instance.DelayStartRealTime : CoroutineManager.Instance.DelayStart)(Time, () => 
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed(ShowText, FlipAnim);
        });
    }

    public void Success(float Time = 2f,bool ShowText = true, bool FlipAnim = false, bool ignoreTime = false)
    {
        m_PointerTweener.OnComplete(null);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        (ignoreTime ? (System.Action<float, System.Action>)CoroutineManager.Instance.DelayStartRealTime : CoroutineManager.Instance.DelayStart)(Time, () => 
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success(ShowText, FlipAnim);
        });
    }
}
