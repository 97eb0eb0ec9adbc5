/*
 * Runs the chicken and magic-circle level. Several drag and click handlers each end the attempt
 * with a Failed call and a monitor object. The successful path is to place five specific bag items
 * on the magic circle through MagicClick. ChickenClick counts bare clicks on the chicken in
 * m_ChickClickTime, and it turns the chicken into a bag item when the scissors are selected.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level12 : LevelBase
{
    public Image m_FullChicken;
    public Image[] m_ManAngrys;
    public Image[] m_ManHands;
    public Image[] m_ManNormals;
    public Image[] m_BlackMans;
    public Image[] m_MagicItems;
    public Image m_Magic;
    public RectTransform m_MagicTrans;
    public RectTransform m_JokerTrans;
    public PlayFrameBySprites m_ExamAnim;
    public GameObject[] m_ManGos;
    public GameObject[] m_ScissorsGos;
    public GameObject[] m_MonitorGos;

    /// <summary>
    /// Bare chicken clicks so far; it stops at 2 and also indexes the angry-face images.
    /// </summary>
    private int m_ChickClickTime;

    public void DragCola0()
    {
        // Failed is reported at once, and the rest only swaps which man images are visible.
        Failed(1);
        m_ManHands[1].enabled =
        m_ManHands[0].enabled =
        m_ManNormals[0].enabled =
        m_ManAngrys[2].enabled =
        m_ManAngrys[1].enabled = false;
        m_ManNormals[1].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_drink, 1f);
    }

    public void DragCola1()
    {
        Failed(2);
        m_BlackMans[0].enabled = false;
        m_BlackMans[1].enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGos[2].SetActive(true);
        });
    }

    public void ManClick()
    {
        Failed(2);
        m_ManGos[0].SetActive(false);
        m_ManGos[1].SetActive(true);
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGos[1].SetActive(true);
        });
    }

    /// <summary>
    /// Only shows the scissors object and reports no outcome.
    /// </summary>
    public void CutFlower()
    {
        m_ScissorsGos[0].SetActive(true);
    }

    public void ChickenClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if(bag.IsSelect("L12Scissors"))
        {
            m_FullChicken.enabled = false;
            // Gives the player the chicken item. The scissors are not consumed here, because this
            // path has no UseItem.
            bag.GetItem(GameDataManager.GetBagInfo("L12Chicken"),true,true);
            m_ScissorsGos[1].SetActive(true);
        }
        else
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_chicken, 1f);
            // Click sequence: the first click moves the counter from 0 to 1 and shows angry face
            // 1, the second moves it to 2 and shows face 2, and the third hits this branch,
            // showing face 0 and failing. m_ManAngrys needs at least three entries.
            if(m_ChickClickTime >= 2)
            {
                Failed(2);
                m_ManAngrys[0].enabled = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_MonitorGos[1].SetActive(true);
                });
            }
            else
            {
                m_ChickClickTime++;
                m_ManAngrys[m_ChickClickTime].enabled = true;
            }
        }
    }

    public void OpenCupboard()
    {
        Failed(3);
        SoundManager.Instance.PlayEffect(SoundName.effect_spring, 1f);
        m_JokerTrans.DOScaleY(1, 0.5f).SetEase(Ease.OutBounce);
        CoroutineManager.Instance.DelayStart(0.75f, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_surprise, 1f);
            m_ManGos[0].SetActive(false);
            m_ManGos[2].SetActive(true);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[1].SetActive(true);
            });
        });
    }

    public void MagicClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Maps each accepted item to its slot on the circle. Any other selection returns without
        // consuming anything.
        int index;
        if (bag.IsSelect("L12Key"))
            index = 0;
        else if (bag.IsSelect("L12Leaf"))
            index = 1;
        else if (bag.IsSelect("L12Chicken"))
            index = 2;
        else if (bag.IsSelect("L12Cola"))
            index = 3;
        else if (bag.IsSelect("L12Scissors"))
            index = 4;
        else return;

        bag.UseItem();
        // Giving an item whose slot is already shown consumes it but adds no progress.
        m_MagicItems[index].enabled = true;
        // Success fires only on the call that leaves every slot image enabled, that is when the
        // last of the five missing items is placed.
        for (int i = 0; i < m_MagicItems.Length; i++)
        {
            if (!m_MagicItems[i].enabled)
                return;
        }

        Success(3);
        SoundManager.Instance.PlayEffect(SoundName.effect_magicCircle, 1f);
        // FastBeyond360 makes the -360 on z a full turn rather than a zero-length shortest path,
        // and the infinite loops keep the circle spinning.
        m_MagicTrans.DORotate(new Vector3(30, 0, -360), 1f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        m_Magic.DOFade(1f, 2f);
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_ExamAnim.Play();
            m_ManHands[0].GetComponent<PlayFrameBySprites>().Stop();
            m_ManAngrys[1].enabled = m_ManAngrys[2].enabled = false;
            m_ManNormals[2].enabled = true;
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[0].SetActive(true);
            });
        });
    }
}
