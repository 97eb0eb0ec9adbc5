/*
 * Runs a looping idle routine in which a character pauses, then dashes off one screen edge and
 * wraps back in from the other. Placing a banana peel sets a flag that turns the next dash into a
 * slip and a win. The trash and stink clicks resolve the other branch: the player must use the mop
 * item, or the monitor scare appears. SetL21Banana freezes the loop for 1 s while an alternate
 * pose shows.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level21 : LevelBase
{
    public Image[] m_Portangonists;
    public Image[] m_Trashs;
    public Image[] m_Garbages;
    public Image[] m_Stinks;
    public Image m_Monitor;
    public RectTransform m_BananaPeer;

    private Sequence m_Tweener;
    private bool m_SetBananaPeer = false;

    /// <summary>
    /// The loop is: 2 s idle, 0.1 s pose, dash to x −1500 over 0.5 s, an instant jump to +1500, a
    /// 0.5 s return to 0, then a 1 s pause.
    /// </summary>
    void OnEnable()
    {
        const float scare = 0.5f;
        m_Tweener = DOTween.Sequence()
            .AppendInterval(2)
            .AppendCallback(()=>{ m_Portangonists[0].enabled = false; m_Portangonists[2].enabled = true; })
            .AppendInterval(0.1f)
            .AppendCallback(()=>
            {
                m_Portangonists[2].enabled = false; m_Portangonists[3].enabled = true;
                // The flag is only read at this point, so a peel placed mid-dash takes effect on
                // the next cycle.
                if (m_SetBananaPeer)
                {
                    Success(2f, true, false);
                    // The loop is killed from inside its own callback, so the dash tweens appended
                    // after it never run. A separate one-shot sequence plays the slip instead.
                    m_Tweener.Kill(false);
                    DOTween.Sequence()
                        .Append(m_Portangonists[3].rectTransform.DOAnchorPosX(-160, 0.1f))
                        .AppendCallback(() =>
                        {
                            m_Portangonists[3].enabled = false ;
                            m_Portangonists[4].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_stick, 1);
                            MyUtility.Shake(2);
                        })
                        .AppendInterval(0.1f)
                        .Append(m_BananaPeer.DOAnchorPosX(-1500, 1));
                }
            })
            .Append(m_Portangonists[3].rectTransform.DOAnchorPosX(-1500, scare))
            .Append(m_Portangonists[3].rectTransform.DOAnchorPosX(1500, 0.0001f))
            .Append(m_Portangonists[3].rectTransform.DOAnchorPosX(0, scare))
            .AppendCallback(()=> { m_Portangonists[2].enabled = true; m_Portangonists[3].enabled = false; })
            .AppendInterval(0.1f)
            .AppendCallback(()=>
            {
                m_Portangonists[0].enabled = true; m_Portangonists[2].enabled = false;
            })
            .AppendInterval(1).SetLoops(-1);
    }

    void OnDisable()
    {
        m_Tweener.Kill(false);
    }

    public void TrashClick()
    {
        m_Trashs[0].enabled = false;
        // A chained assignment opens the trash and shows all three garbage images and both stink
        // images at once.
        m_Trashs[1].enabled = m_Garbages[0].enabled = m_Garbages[1].enabled = m_Garbages[2].enabled = m_Stinks[0].enabled = m_Stinks[1].enabled = true;

        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window.IsSelect("L21Mop"))
        {
            window.UseItem(true);
            // Two yoyo loops fade the stink in and back out over 1 s, then hide the other stink
            // image.
            m_Stinks[1].DOFade(1, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(()=> { m_Stinks[0].enabled = false; });
            SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1);
        }
        else
        {
            Failed(2f, true, false);
            m_Stinks[1].DOFade(1, 0.5f).OnComplete(()=> {
                m_Monitor.enabled = true; SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare, 1); });
        }
        MyUtility.Shake(1);
    }

    public void StinkClick()
    {
        Failed(2f, true, false);
        // Killing the running fade before forcing the colour to white leaves the stink fully
        // opaque at once, instead of letting the tween overwrite the colour.
        m_Stinks[1].DOKill(false);
        m_Stinks[1].color = Color.white;
        m_Monitor.enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare, 1);
    }

    public void SetL21BananaPeer()
    {
        // The flag is consumed by the loop's pose callback.
        m_SetBananaPeer = true;
    }

    public void SetL21Banana()
    {
        // Pause keeps the loop's position, so Play resumes it where it stopped after 1 s.
        m_Tweener.Pause();
        m_Portangonists[0].enabled = false;
        m_Portangonists[1].enabled = true;
        CoroutineManager.Instance.DelayStart( 1, () =>
        {
            m_Portangonists[0].enabled = true;
            m_Portangonists[1].enabled = false;
            m_Tweener.Play();
        });
    }
}
