/*
 * Runs the storm level, whose progress is held in four screw flags and a doll-placed flag.
 * WrenchScrew sets the screw flags. Screws 0 and 1 together let the next DumpClick reveal the key
 * and doll trigger. Screw 2 rotates the painting, and together with SetL13Doll1, in either order,
 * it makes the second doll pickable. Screws 2 and 3 together drop the painting and fail.
 * WindowClick and OutsideClick act on the selected bag item; placing the second doll outside plays
 * the storm and succeeds.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Level13 : LevelBase
{
    public Image m_Wind;
    public Image m_PaintBreak;
    public Image m_Rain;
    public Image m_Flash;
    public Image m_GetL13Doll2;
    public Image m_WindowBreak;
    public Image m_LockTrigger;
    public Image m_Lock;
    public Image[] m_Wrenchs;
    public Image m_GetL13Dool1Trigger;
    public Image m_GetL13KeyTrigger;
    public Image m_GetL13Key;
    public Image m_GetL13BaseBallTrigger;
    public Image m_GetL13BaseBall;
    public Image m_BaseBall;
    public Image[] m_Dumps;
    public Image m_Normal;
    public Image m_Sad;
    public RectTransform m_PenTrans;
    public RectTransform m_PaintTrans;
    public RectTransform[] m_WrenchTrans;
    public RectTransform m_Sun;
    public PlayFrameBySprites m_DumpAnim;
    public PlayFrameBySprites m_LegAnim;
    public GameObject[] m_DollGos;
    public GameObject[] m_MonitorGos;

    /// <summary>
    /// Turned state of screws 0..3, indexed by the number parsed in WrenchScrew.
    /// </summary>
    private bool[] m_Screws = new bool[4];
    /// <summary>
    /// Set once the first doll has been placed; paired with screw 2 to unlock the second doll.
    /// </summary>
    private bool m_SetDoll;

    /// <summary>
    /// The key check is taken at click time, so screws turned while the animation runs only count
    /// on the next click.
    /// </summary>
    public void DumpClick()
    {
        bool isFind = m_Screws[0] && m_Screws[1];

        // The ball is reset to its start position on every click, so the throw can be replayed.
        RectTransform trans = m_BaseBall.rectTransform;
        trans.anchoredPosition = new Vector2(0, -524.5f);
        m_BaseBall.enabled = true;
        // Three tweens start together. Move and scale take 0.1s, so the dump squash starts after
        // the ball reaches it. Two 0.15s spins take 0.3s, and then the ball bounces away and
        // becomes collectable.
        trans.DORotate(new Vector3(0, 0, -360), 0.15f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).OnComplete(() =>
        {
            CoroutineManager.Instance.DelayStart(0.2f, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_catch, 1f);
            });
            trans.DOAnchorPosX(280, 0.3f);
            trans.DOAnchorPosY(-239f, 0.3f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                m_BaseBall.enabled = false;
                m_GetL13BaseBallTrigger.raycastTarget = true;
                m_GetL13BaseBall.color = Color.white;
            });
        });
        trans.DOAnchorPos(new Vector2(150, -84), 0.1f).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_catch, 1f);
        });
        trans.DOScale(new Vector2(0.36f, 0.36f), 0.1f).OnComplete(() =>
        {
            m_Dumps[0].rectTransform.DOScale(new Vector2(0.95f, 0.95f), 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                // The dump swaps to its open image and the key becomes collectable only when
                // screws 0 and 1 were both turned.
                if(isFind)
                {
                    m_Dumps[0].InVisiable(false);
                    m_Dumps[1].enabled = true;
                    m_GetL13Dool1Trigger.enabled = true;
                    m_GetL13KeyTrigger.raycastTarget = true;
                    m_GetL13Key.color = Color.white;
                }
            });
        });
    }

    public void WrenchScrew(string value)
    {
        // The screw index arrives as text; int.Parse throws on non-numeric input, and the value
        // must be 0..3 to fit m_Screws.
        int index = int.Parse(value);
        m_Screws[index] = true;
        m_Wrenchs[index].enabled = true;
        // The drop height depends on whether the painting has already swung. eulerAngles.z is
        // normalised to 0..360, so the earlier -180 rotation reads as 180 and selects 25 instead
        // of -100.
        int pos = -100;
        if (m_PaintTrans.rotation.eulerAngles.z > 10)
            pos = 25;
        m_WrenchTrans[index].DORotate(new Vector3(0, 0, -60), 0.25f).OnComplete(() =>
        {
            m_WrenchTrans[index].gameObject.SetActive(false);
            // Checked after the wrench animation, so this uses the flags as they stand then,
            // including screws turned meanwhile.
            bool isBroken = m_Screws[2] && m_Screws[3];
            if(isBroken)
            {
                Failed(2);
                CoroutineManager.Instance.DelayStart(0.1f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_broken, 1f);
                });
                m_PaintTrans.DOAnchorPosY(pos, 0.25f).SetEase(Ease.OutBounce).OnComplete(() =>
                {
                    m_PaintBreak.enabled = true;
                    CoroutineManager.Instance.DelayStart(0.5f, () =>
                    {
                        m_MonitorGos[1].SetActive(true);
                    });
                });
            }
            else if (m_Screws[2])
            {
                m_PaintTrans.DORotate(new Vector3(0, 0, -180), 0.5f).OnComplete(() =>
                {
                    if (m_SetDoll)
                    {
                        m_GetL13Doll2.raycastTarget = true;
                    }
                });
            }
        });
    }

    public void WindowClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // The key only unlocks the window. It reports no outcome but is still consumed below.
        if(bag.IsSelect("L13Key"))
        {
            m_LockTrigger.raycastTarget = false;
            m_Lock.color = Color.clear;
        }
        else if(bag.IsSelect("L13BaseBall"))
        {
            Failed(2);
            RectTransform trans = m_BaseBall.rectTransform;
            trans.anchoredPosition = new Vector2(0, -524.5f);
            m_BaseBall.enabled = true;
            trans.DORotate(new Vector3(0, 0, -360), 0.2f, RotateMode.FastBeyond360);
            trans.DOAnchorPos(new Vector2(60, 180), 0.2f);
            trans.DOScale(new Vector2(0.36f, 0.36f), 0.2f).OnComplete(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_broken, 1f);
                m_BaseBall.enabled = false;
                m_WindowBreak.enabled = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_MonitorGos[1].SetActive(true);
                });
            });
        }
        else
        {
            // Other items leave the bag untouched.
            return;
        }
        bag.UseItem();
    }

    /// <summary>
    /// Mirrors the check in WrenchScrew, so either order of screw 2 and doll placement unlocks the
    /// second doll.
    /// </summary>
    public void SetL13Doll1()
    {
        if(m_Screws[2])
        {
            m_GetL13Doll2.raycastTarget = true;
        }
        m_SetDoll = true;
    }

    public void OutsideClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if(bag.IsSelect("L13Doll1"))
        {
            Failed(2);
            m_DollGos[0].SetActive(true);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_Sun.DOAnchorPosX(50, 1f);
            });
        }
        else if(bag.IsSelect("L13Doll2"))
        {
            Success(5);
            m_DollGos[1].SetActive(true);
            m_DollGos[1].GetComponent<RectTransform>().DOShakeRotation(3, new Vector3(0, 0, 5), 10, 90, true);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_Rain.enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_wind,1f);
                // Each of the five loops wipes the wind image in from one side and out from the
                // other by flipping fillOrigin. The random pause is chosen once when the sequence
                // is built, so every loop waits the same time.
                DOTween.Sequence()
                    .AppendCallback(() =>
                    {
                        m_Wind.fillOrigin = 1;
                    })
                    .Append(m_Wind.DOFillAmount(1, 0.15f))
                    .AppendCallback(() =>
                    {
                        m_Wind.fillOrigin = 0;
                    })
                    .Append(m_Wind.DOFillAmount(0, 0.1f))
                    .AppendInterval(Random.Range(0.5f, 1f))
                    .SetLoops(5);

                // Flash loops forever, so it keeps running until this object is deactivated or
                // destroyed.
                StartCoroutine(Flash());

                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    m_LegAnim.Play();
                    m_DumpAnim.Play();
                    // Sixteen 0.1s yoyo loops give eight pen shakes over 1.6s while the leg and
                    // dump frames play.
                    m_PenTrans.DOAnchorPosX(-45, 0.1f).SetLoops(16, LoopType.Yoyo).OnComplete(() =>
                    {
                        m_LegAnim.Stop();
                        m_Normal.enabled = false;
                        m_Sad.enabled = true;
                        CoroutineManager.Instance.DelayStart(1f, () =>
                        {
                            m_MonitorGos[0].SetActive(true);
                        });
                    });
                });
            });
        }
        else
        {
            return;
        }

        bag.UseItem();
    }

    /// <summary>
    /// Shows the flash image for one frame, then hides it for a new random 0.5 to 1 second each
    /// round.
    /// </summary>
    private IEnumerator Flash()
    {
        while(true)
        {
            m_Flash.enabled = true;
            yield return null;
            m_Flash.enabled = false;
            yield return new WaitForSeconds(Random.Range(0.5f, 1f));
        }
    }
}
