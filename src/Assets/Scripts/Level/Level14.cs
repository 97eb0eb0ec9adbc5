/*
 * Runs one level's scene: clicking the m_PiKaChew figure picks an outcome from the item selected
 * in the bag window, while SetL14Hat and LookPhoto each fail straight away. Every path calls
 * Success or Failed first. It then plays its scene with DOTween tweens and CoroutineManager
 * delays, swapping which Image or GameObject is shown. The m_MonitorGos entries are end screens:
 * index 0 follows the ball, 1 a click with no matching item, 2 the net.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level14 : LevelBase
{
    //抬头人
    public Image m_Phone;
    //人开心
    public Image m_Happy;
    //人脸红
    public Image m_Shy;
    //人难过
    public Image m_Sad;
    //人戴帽子
    public Image m_Hat;
    //皮卡丘用网
    public Image m_Net;
    //皮卡丘球
    public Image m_Ball;

    //皮卡丘的心位移
    public RectTransform m_PiKaChewHeartTrans;
    //人的心位移
    public RectTransform m_ManHeartTrans;

    //人腿部摇摆
    public PlayFrameBySprites m_LegAnim;
    //人正常
    public GameObject m_ManNormal;
    //人打皮卡丘
    public GameObject m_ManLight;
    //皮卡丘正常
    public GameObject m_PiKaChewNormal;
    //皮卡丘发电
    public GameObject m_PiKaChewLight;
    //显示器画面
    public GameObject[] m_MonitorGos;



    //皮卡丘点击
    public void PiKaChewClick()
    {
        // Items are tested in order: ball, closed phone, net. Anything else, including no
        // selection, falls to the last branch and fails.
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.IsSelect("L14Ball"))
        {
            Success(3.5f, ignoreTime: false);
            bag.UseItem();
            m_Ball.enabled = true;
            //抛
            m_Ball.rectTransform.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.LocalAxisAdd).SetLoops(4);
            m_Ball.rectTransform.DOScale(new Vector2(0.5f, 0.5f), 0.5f);
            // The throw is chained through OnComplete. It takes 0.5 s to the target at half size,
            // then 0.25 s rising to y 40 at full size, then a 1 s InCubic drop to y -210.
            m_Ball.rectTransform.DOAnchorPos(new Vector2(-45, 7.5f), 0.5f).OnComplete(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_catch);
                m_Ball.rectTransform.DOScale(new Vector2(1, 1), 0.25f);
                m_Ball.rectTransform.DOAnchorPosY(40, 0.25f).OnComplete(() =>
                {
                    m_PiKaChewNormal.SetActive(false);
                    m_Ball.rectTransform.DOScale(new Vector2(0.5f, 0.5f), 1).SetEase(Ease.InCubic);
                    m_Ball.rectTransform.DOAnchorPosY(-210, 1).SetEase(Ease.InCubic);
                    // This 1 s delay matches the drop, so the second catch sound and monitor 0
                    // come as the ball lands, about 1.75 s after the click.
                    CoroutineManager.Instance.DelayStart(1, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_catch);
                        m_MonitorGos[0].SetActive(true);
                        m_Happy.enabled = false;
                        m_Sad.enabled = true;
                        m_LegAnim.Stop();
                    });
                });
            });
        }
        else if (bag.IsSelect("L14PhoneClose"))
        {
            // The closed phone is consumed here and given back as L14Phone 0.5 s later, turning
            // one bag item into another. This branch calls neither Success nor Failed.
            bag.UseItem();
            SoundManager.Instance.PlayEffect(SoundName.effect_eletric, 0.5f);
            m_PiKaChewNormal.SetActive(false);
            m_PiKaChewLight.SetActive(true);
            m_Phone.enabled = true;
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_Phone.enabled = false;
                m_PiKaChewNormal.SetActive(true);
                m_PiKaChewLight.SetActive(false);
                bag.GetItem(GameDataManager.GetBagInfo("L14Phone"));
            });
        }else if (bag.IsSelect("L14Net"))
        {
            // The net appears at once, but the shock swap and monitor 2 wait 0.5 s.
            Failed(2, ignoreTime: false);

            bag.UseItem();
            m_Net.enabled = true;
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_eletric);
                m_PiKaChewNormal.SetActive(false);
                m_ManNormal.SetActive(false);
                m_PiKaChewLight.SetActive(true);
                m_ManLight.SetActive(true);
                m_MonitorGos[2].SetActive(true);
            });
        }
        else
        {
            // With no usable item the shock swap is immediate, and only monitor 1 is delayed by
            // 0.5 s.
            Failed(2, ignoreTime: false);
            SoundManager.Instance.PlayEffect(SoundName.effect_eletric);
            m_PiKaChewNormal.SetActive(false);
            m_ManNormal.SetActive(false);
            m_PiKaChewLight.SetActive(true);
            m_ManLight.SetActive(true);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[1].SetActive(true);
            });
        }
    }

    //戴帽子
    public void SetL14Hat()
    {
        // Putting on the hat always fails. The legs stop and the face turns shy, the heart pops in
        // with OutBack easing at 0.5 s, and both figures switch to their shock images at 1.5 s.
        Failed(3, ignoreTime: false);
        m_LegAnim.Stop();

        m_Happy.enabled = false;
        m_Shy.enabled = true;
        m_Hat.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_pika);
            m_PiKaChewHeartTrans.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            CoroutineManager.Instance.DelayStart(1f, () =>
             {
                 SoundManager.Instance.PlayEffect(SoundName.effect_eletric);
                 m_PiKaChewNormal.SetActive(false);
                 m_ManNormal.SetActive(false);
                 m_PiKaChewLight.SetActive(true);
                 m_ManLight.SetActive(true);
             });
        });
    }

    //看照片
    public void LookPhoto()
    {
        // Looking at the photo always fails. It stops the legs, makes the face shy and pops the
        // man's heart after 0.5 s, with no shock and no monitor screen.
        Failed(2, ignoreTime: false);

        m_LegAnim.Stop();
        m_Happy.enabled = false;
        m_Shy.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_ManHeartTrans.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            SoundManager.Instance.PlayEffect(SoundName.effect_wink);
        });
    }
}
