/*
 * Runs a light-switch level built on a repeating cycle: SwitchOff darkens the room after a delay
 * and, unless interrupted, calls Failed(0) five seconds later. Clicks on the switch, the m_Jerry
 * figure, the man or the other objects call StopAllCoroutines to cancel that timeout, then restart
 * the cycle or settle the level. Darkness is read from m_Dark.enabled, and the props placed at the
 * mouse hole change what happens each time darkness falls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level15 : LevelBase
{
    //塔姆正常
    public Image m_Normal;
    //塔姆惊吓
    public Image m_Shock;
    //塔姆开心
    public Image m_Happy;
    //塔姆手的特效
    public Image m_HandEffect;
    //塔姆站在管子上
    public Image m_JerryStandTube;
    //塔姆逃跑
    public Image m_JerryRun;

    
    //一家之主
    public Image m_HomeTape;
    public Image m_HomeCheess;

    //杰瑞拿棋子的
    public Image m_JerryTakeChess;
    public Image m_JerryStand;
    public Image m_JerryLook;
    //有黑色背影的人
    public Image[] m_BlackMans;

    //黑屏
    public Image m_Dark;

    //开关控制的灯
    public Image[] m_Lights;

    //开关
    public Image[] m_Switchs;

    //圆管
    public RectTransform m_TubeTrans;

    //写作业的手
    public PlayFrameBySprites[] m_WriteAnim;
    //开关右手
    public PlayFrameBySprites m_RightHandAnim;
    
    //塔姆脸部
    public GameObject[] m_ManFaceGos;
    public GameObject[] m_MonitorGos;

    /// <summary>
    /// Counts switch presses made while the lights are on. It is never reset in this class, so
    /// every press from the fifth on calls Failed(1).
    /// </summary>
    private int m_TurnOffTime;

    private void OnEnable()
    {
        // The string form of StartCoroutine passes 5 as the delay, so the first darkness comes 5 s
        // after the object is enabled.
        StartCoroutine("SwitchOff",5);
    }
    public void JerryClick()
    {
        if (!m_Dark.enabled)
        {
            return;
        }
        // Stopping all coroutines cancels SwitchOff's pending Failed(0) before JerryRun takes
        // over.
        StopAllCoroutines();
        StartCoroutine("JerryRun");
        // Twenty 0.1 s turns spin the tube for 2 s, the same time JerryRun waits before restoring
        // the dark scene.
        m_TubeTrans.DORotate(new Vector3(0, 0, -360), 0.1f, RotateMode.LocalAxisAdd).SetLoops(20);
        m_Normal.enabled = m_Dark.enabled = m_JerryStandTube.enabled = m_Lights[1].enabled = m_BlackMans[1].enabled = false;
        m_Happy.enabled = m_JerryRun.enabled = m_Lights[0].enabled = m_BlackMans[0].enabled = true;
    }

    public void MouseHoleClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Tape and cheese only place props that SwitchOff checks later; neither ends the level.
        if (bag.IsSelect("L15Tape"))
        {
            bag.UseItem();
            m_HomeTape.enabled = true;
        }else if (bag.IsSelect("L15Cheess"))
        {
            bag.UseItem();
            m_HomeCheess.enabled = true;
        }else if (bag.IsSelect("L15Jerry"))
        {
            // This ends the darkness cycle without restarting it, and the look image shows for 0.5
            // s.
            Failed(2, ignoreTime: false);
            StopAllCoroutines();

            bag.UseItem();
            m_JerryLook.enabled = true;
            CoroutineManager.Instance.DelayStart(0.5f,()=>m_JerryLook.enabled = false);
        }
    }
    //人点击
    public void ManClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Items are checked before the running state, so holding tape or cheese fails even while
        // m_JerryRun is visible.
        if (bag.IsSelect("L15Cheess"))
        {
            StopAllCoroutines();

            Failed(1, ignoreTime: false);
            bag.UseItem();
            m_ManFaceGos[0].SetActive(false);
            m_ManFaceGos[1].SetActive(true);
        }
        else if(bag.IsSelect("L15Tape"))
        {
            StopAllCoroutines();
            Failed(2, ignoreTime: false);
            bag.UseItem();

            m_ManFaceGos[0].SetActive(false);
            m_ManFaceGos[2].SetActive(true);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[1].SetActive(true);
            });

            SoundManager.Instance.PlayEffect(SoundName.effect_wu);
            CoroutineManager.Instance.DelayStart(0.25f, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_wu);
            });
        }
        else if (m_JerryRun.enabled)
        {
            StopAllCoroutines();

            Success(2, ignoreTime: false);
            SoundManager.Instance.PlayEffect(SoundName.effect_hitHand);

            m_WriteAnim[0].Stop();
            m_Happy.enabled = false;
            m_Normal.enabled = m_Shock.enabled = true;
            m_MonitorGos[0].SetActive(true);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_HandEffect.enabled = false;
            });
        }
    }

    public void LongTaoClick()
    {
        StopAllCoroutines();
        Failed(2,ignoreTime:false);

        m_WriteAnim[1].Stop();
        m_BlackMans[0].enabled = false;
        m_BlackMans[1].enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
         {
             m_MonitorGos[2].SetActive(true);
         });
    }

    /// <summary>
    /// 开关
    /// </summary>
    public void SwitchClick()
    {
        // Cancelling first keeps two SwitchOff coroutines from running at once.
        StopAllCoroutines();
        if (m_Dark.enabled)
        {
            m_Happy.enabled = m_Dark.enabled = m_Switchs[1].enabled = m_BlackMans[1].enabled = m_Lights[1].enabled = false;
            m_Normal.enabled = m_Switchs[0].enabled = m_BlackMans[0].enabled = m_Lights[0].enabled = true;
            m_WriteAnim[0].Stop();
            m_WriteAnim[1].Play();

            m_RightHandAnim.Stop();
            m_RightHandAnim.GetComponent<Image>().sprite = m_RightHandAnim.m_SpriteList[0];

            StartCoroutine("SwitchOff",5);
        }
        else
        {
            // Pressing while lit darkens the room with a zero delay and counts toward the
            // five-press limit.
            StartCoroutine("SwitchOff", 0);
            m_TurnOffTime++;
            if (m_TurnOffTime >= 5)
            {
                Failed(1, ignoreTime: false);
            }
        }
    }

    IEnumerator SwitchOff(int Time)
    {
        yield return new WaitForSeconds(Time);
        SoundManager.Instance.PlayEffect(SoundName.effect_switch);
        m_Normal.enabled = m_Switchs[0].enabled = m_BlackMans[0].enabled = m_Lights[0].enabled = false;
        m_Happy.enabled = m_Dark.enabled = m_Switchs[1].enabled = m_BlackMans[1].enabled = m_Lights[1].enabled = true;
        m_WriteAnim[0].Play();
        m_WriteAnim[1].Stop();

        m_RightHandAnim.Play();

        // With cheese and tape placed, m_JerryStand is shown and darkness still times out to
        // Failed(0). With cheese alone it calls Failed(2), removes the cheese after 0.5 s and
        // exits, skipping Failed(0). With no cheese it is a plain timeout.
        if (m_HomeCheess.enabled)
        {
            if (m_HomeTape.enabled)
            {
                // m_JerryStand stays enabled once set, so the take-chess scene plays only on the
                // first darkness after both props are placed.
                if (!m_JerryStand.enabled)
                {
                    m_JerryLook.enabled = false;
                    m_JerryTakeChess.enabled = true;
                    m_JerryStand.enabled = true;
                    CoroutineManager.Instance.DelayStart(0.5f, () =>
                     {
                         m_JerryLook.enabled = m_JerryTakeChess.enabled = false;
                         m_JerryStand.color = Color.white;
                     });
                }
            }else
            {
                Failed(2,ignoreTime:false);
                m_JerryLook.enabled = false;
                m_JerryTakeChess.enabled = true;

                yield return new WaitForSeconds(0.5f);
                m_JerryTakeChess.enabled = m_HomeCheess.enabled = false;
                SoundManager.Instance.PlayEffect(SoundName.effect_jerry);
                yield break;
            }
        }

        yield return new WaitForSeconds(5);
        Failed(0, ignoreTime: false);
    }

    //塔姆跑
    IEnumerator JerryRun()
    {
        // After 2 s the room goes dark again with the figure back on the tube. 2 s later the level
        // fails, unless ManClick has stopped this coroutine.
        yield return new WaitForSeconds(2);
        m_BlackMans[1].enabled = m_Dark.enabled = m_JerryStandTube.enabled = m_Lights[1].enabled = true;
        m_BlackMans[0].enabled = m_JerryRun.enabled = m_Lights[0].enabled= false;

        yield return new WaitForSeconds(2);
        Failed(0, ignoreTime:false);
    }
}
