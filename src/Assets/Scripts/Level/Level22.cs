/*
 * Hides a snake behind a painting that flips when tapped, and wins when the device is shaken.
 * Update compares live acceleration with a stored baseline and reacts only while m_CanCheck is
 * true. The reusable flip sequence clears that flag while playing and re-baselines when done, so
 * shakes during a flip are not counted. Tapping the snake always fails, with or without the net
 * item.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level22 : LevelBase
{
    public Image m_Paint;
    public Image m_SadFace;
    public Image m_Snake;
    public Image m_Net;
    public Image m_MonitorScare;
    public Sprite[] m_PaintSprites;
    public PlayFrameBySprites m_FootAnim;
    public ParticleSystem m_SoundEffect;
    
    private Sequence m_FlipTweener;
    private Vector3 m_LastAcc;
    private bool m_CanCheck = true;

    void OnEnable()
    {
        // The baseline is taken once on enable and again after each flip. Later readings are
        // compared with it, not with the previous frame.
        m_LastAcc = Input.acceleration;

        const float stretch = 0.15f;
        // The flip is 0.15 s to squash, 0.3 s of yoyo showing sprite 1, then 0.15 s back on sprite
        // 0. That makes 0.6 s, paused until tapped. SetAutoKill(false) keeps it alive for Restart.
        m_FlipTweener = DOTween.Sequence()
            .OnPlay(()=>
            {
                m_CanCheck = false;
            })
            .OnComplete(() => { m_CanCheck = true; m_LastAcc = Input.acceleration; })
            .Append(m_Paint.rectTransform.DOScale(new Vector3(0, 1, 1), stretch))
            .AppendCallback(() => { m_Paint.sprite = m_PaintSprites[1]; })
            .Append(m_Paint.rectTransform.DOScale(Vector3.one, stretch).SetLoops(2, LoopType.Yoyo))
            .AppendCallback(() => { m_Paint.sprite = m_PaintSprites[0]; })
            .Append(m_Paint.rectTransform.DOScale(Vector3.one, stretch))
            .SetAutoKill(false)
            .Pause();
    }

    void Update()
    {
        if (!m_CanCheck)
        {
            return;
        }

        var accDelta = m_LastAcc - Input.acceleration;
        // Any single axis counts. For example, a baseline y of −1 with a reading of −0.4 gives
        // |−0.6| ≥ 0.5, which is a success.
        if( (Mathf.Abs(accDelta.x) >= 0.5f) || (Mathf.Abs(accDelta.y) >= 0.5f) || (Mathf.Abs(accDelta.z) >= 0.5f) )
        {
            Success(3f, true, false);
            SoundManager.Instance.PlayEffect(SoundName.effect_crow, 1);
            // m_CanCheck is never set back to true on this path, so the win triggers only once.
            m_CanCheck = false;
            m_SoundEffect.Stop();
            const float stretch = 0.15f;
            // Unlike the tap flip, this sequence leaves sprite 1 showing and freezes the snake on
            // its first frame.
            DOTween.Sequence()
                .Append(m_Paint.rectTransform.DOScale(new Vector3(0, 1, 1), stretch))
                .AppendCallback(() => { m_Paint.sprite = m_PaintSprites[1]; })
                .Append(m_Paint.rectTransform.DOScale(Vector3.one, stretch))
                .AppendCallback(()=>
                {
                    var playFrameComponent = m_Snake.GetComponent<PlayFrameBySprites>();
                    playFrameComponent.Stop();
                    m_Snake.sprite = playFrameComponent.m_SpriteList[0];
                })
                .AppendInterval(1)
                .AppendCallback(()=>
                {
                    m_FootAnim.Stop();
                    m_SadFace.enabled = true;
                });
        }
    }

    public void PaintClick()
    {
        // A tap during a flip just keeps it playing forward. Otherwise the flip restarts from the
        // beginning.
        if(m_FlipTweener.IsPlaying())
        {
            m_FlipTweener.PlayForward();
        }
        else
        {
            m_FlipTweener.Restart();
        }
    }

    public void SnakeClick()
    {
        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window.IsSelect("L22Net"))
        {
            window.UseItem(true);
            Failed(2f, true, false);
            m_Net.enabled = true;
            // The net swings 90° over 0.25 s, then waits 0.5 s before the snake and net vanish and
            // the scare shows.
            m_Net.rectTransform.DORotate(new Vector3(0, 0, 90), 0.25f).OnComplete(() =>
            {
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_Net.enabled = m_Snake.enabled = false;
                    m_MonitorScare.enabled = true;
                    SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare, 1);
                });
            });
        }
        else
        {
            Failed(2f, true, false);
            m_Snake.enabled = false;
            m_MonitorScare.enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare, 1);
        }
    }
}
