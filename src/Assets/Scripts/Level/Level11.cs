/*
 * Runs the hat-trick level, where a looping idle animation plays until the player uses a bag item
 * on the man. Btn_OpenBox and HatColorChange share m_HatIndex: each colour change advances it, and
 * only the cupboard whose index matches it will open. ManClick stops the idle loop, branches on
 * the selected bag item into one failure or success animation chain, and then consumes the item.
 * Each chain ends by activating a monitor object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level11 : LevelBase
{
    public Image[] m_CupBoardClose;
    public Image[] m_CupBoardOpen;
    public Image[] m_Hats;
    public Image m_Magic;
    public Image m_Box;
    public Image m_ManNormal;
    public Image m_ManMirrow;
    public Image m_ManHat;
    public Image m_ManStand;
    public Image m_Surprise;
    public Image m_Rabbit;
    public Image m_Mushroom;
    public Image m_Score;
    public Image[] m_Hands;
    public Image m_GreenHat;
    public PlayFrameBySprites m_LeftHand;
    public Sprite[] m_LookMirrowSprites;
    public Color[] m_HatColors;
    public GameObject[] m_Monitors;
    private int m_HatIndex;

    /// <summary>
    /// Stored so that OnDisable and ManClick can stop the endless idle loop.
    /// </summary>
    private Sequence m_Tweener;

    /// <summary>
    /// Builds a 4-second cycle that repeats forever: play the left-hand frames, after 2s swap hand
    /// 1 for the hat pose, after 2s swap back.
    /// </summary>
    private void OnEnable()
    {
        m_Tweener = DOTween.Sequence()
            .AppendCallback(() =>
            {
                m_LeftHand.Play();
            })
            .AppendInterval(2f)
            .AppendCallback(() =>
            {
                m_Hands[1].enabled = false;
                m_ManHat.enabled = true;
            })
            .AppendInterval(2f)
            .AppendCallback(() =>
            {
                m_Hands[1].enabled = true;
                m_ManHat.enabled = false;
            })
            .SetLoops(-1);
    }

    private void OnDisable()
    {
        // Killing without completing leaves the images in whatever pose the cycle had reached.
        m_Tweener.Kill(false);
    }

    /// <summary>
    /// The click sound plays for every cupboard, but only the one whose index equals the current
    /// hat index opens. Since m_HatIndex starts at 0, cupboard 0 opens before any colour change.
    /// </summary>
    public void Btn_OpenBox(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        if (m_HatIndex != index)
            return;

        m_CupBoardClose[index].InVisiable(false);
        m_CupBoardOpen[index].Visiable();
    }

    public void HatColorChange()
    {
        // Pre-increment then wrap: from 7, ++ gives 8 and 8 % 8 gives 0, so the index cycles 0..7.
        // m_HatColors therefore needs at least 8 entries.
        m_HatIndex = (++m_HatIndex) % 8;
        for (int i = 0; i < m_Hats.Length; i++)
        {
            m_Hats[i].color = m_HatColors[m_HatIndex];
        }
    }

    /// <summary>
    /// A click with no item selected does nothing and leaves the idle loop running.
    /// </summary>
    public void ManClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.m_SelectedItem == null)
            return;

        // The loop may have stopped in its hat pose, so the hand and hat images are reset by hand
        // after killing it.
        m_Tweener.Kill(false);
        m_Hands[1].enabled = true;
        m_ManHat.enabled = false;

        if (bag.IsSelect("L11Magic"))
        {
            // Failed is called at once, before the rabbit animation plays out.
            Failed(4);
            m_Magic.enabled = true;
            m_Magic.rectTransform.DOAnchorPos(new Vector2(203, 55), 0.25f);
            SoundManager.Instance.PlayEffect(SoundName.effect_magic, 1f);
            m_Magic.rectTransform.DORotate(new Vector3(0, 0, 30), 0.25f).OnComplete(() =>
            {
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_Magic.enabled = false;
                    m_Hats[2].rectTransform.DORotate(new Vector3(0, 0, -160), 0.25f).OnComplete(() =>
                    {
                        m_Rabbit.enabled = true;
                        m_Rabbit.rectTransform.DOAnchorPos(new Vector3(127.5f, 101), 0.1f).SetEase(Ease.OutBounce);
                        SoundManager.Instance.PlayEffect(SoundName.effect_hello, 1f);
                        m_Surprise.enabled = true;
                        CoroutineManager.Instance.DelayStart(0.5f, () =>
                        {
                            m_Monitors[1].SetActive(true);
                        });
                    });
                });
            });
        }
        else if (bag.IsSelect("L11Box"))
        {
            Failed(3);
            m_Box.enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_jump, 1f);
            // Two yoyo loops move the box up to y 93 and back, 0.4s in total, before the hat tips
            // and the mushroom appears.
            m_Box.rectTransform.DOAnchorPosY(93, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                m_Box.enabled = false;
                m_Hats[2].rectTransform.DORotate(new Vector3(0, 0, -160), 0.5f);
                m_Mushroom.enabled = true;
                m_Mushroom.rectTransform.DOAnchorPos(new Vector2(126, 91), 0.5f).OnComplete(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_getCoin, 1f);
                    m_Mushroom.rectTransform.DOAnchorPosY(121, 0.25f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                    {
                        m_Mushroom.enabled = false;
                        m_Score.enabled = true;
                        // Rising runs 1.5s while the fade starts at 0.5s and lasts 1s, so both
                        // finish together.
                        m_Score.rectTransform.DOAnchorPosY(150, 1.5f);
                        m_Score.DOFade(0f, 1f).SetDelay(0.5f);
                    });
                    
                });
            });
        }
        else
        {
            m_Hands[0].enabled =
            m_Hands[1].enabled =
            m_ManNormal.enabled = false;

            m_ManMirrow.enabled = true;
            // Success needs m_HatIndex of 6, which is reached after six HatColorChange calls from
            // the start, or fourteen, and so on.
            if (m_HatIndex == 6)
            {
                Success(4);
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_ManMirrow.sprite = m_LookMirrowSprites[1];
                    CoroutineManager.Instance.DelayStart(0.5f, () =>
                    {
                        m_ManMirrow.enabled = false;
                        for (int i = 0; i < m_Hats.Length; i++)
                        {
                            m_Hats[i].enabled = false;
                        }
                        m_GreenHat.enabled = m_ManStand.enabled = true;
                        m_GreenHat.rectTransform.DOAnchorPosX(141, 0.25f);
                        m_GreenHat.rectTransform.DOAnchorPosY(-104, 0.25f).SetEase(Ease.OutBounce);
                        SoundManager.Instance.PlayEffect(SoundName.effect_surprise, 1f);
                        CoroutineManager.Instance.DelayStart(0.75f, () =>
                        {
                            m_Monitors[0].SetActive(true);
                        });
                    });
                });
            }
            else
            {
                Failed(2);
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_ManMirrow.sprite = m_LookMirrowSprites[0];
                });
            }
        }
        // Reached by all three branches, so the selected item is consumed whether the attempt
        // succeeds or fails.
        bag.UseItem();
    }
}
