using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Level7 : LevelBase
{
    public Image m_BlinderEffect;
    public Image m_BlinderBig;
    public Image m_Shock;
    public PlayFrameBySprites m_HandAnim;
    public GameObject[] m_MonitorGos;
    public GameObject m_FearGo;
    public void SetL7Scissors()
    {
        Failed(2f);
        m_FearGo.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.effect_scissor);
    }
    public void DragBlinder()
    {
        Success(3f);
        m_HandAnim.Stop();
        m_BlinderBig.enabled = true;
        m_BlinderBig.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_crow);
            m_Shock.enabled = true;
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                m_BlinderBig.enabled = false;
                m_MonitorGos[0].SetActive(false);
                m_MonitorGos[1].SetActive(true);
            });
        });
    }
    public void DragBlinderReverse()
    {
        Failed(2f);
        m_HandAnim.Stop();
        m_Shock.enabled = m_BlinderEffect.enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_hitHand);
        MyUtility.Shake(1);
        CoroutineManager.Instance.DelayStart(0.1f, () =>
        {
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[0].SetActive(false);
                m_MonitorGos[2].SetActive(true);
            });
        });
        CoroutineManager.Instance.DelayStart(0.25f, () => 
        {
            m_BlinderEffect.enabled = false;
        });


    }
}
public class Level8 : LevelBase
{
    public Image[] m_Faces;
    public Image[] m_LeftHands;
    public Image m_Blower;
    public RectTransform m_PenTrans;
    public RectTransform m_JokerTrans;
    public RectTransform m_BirdTrans;
    public PlayFrameBySprites m_HeadNormalAnim;
    public PlayFrameBySprites m_HeadBlowAnim;
    public PlayFrameBySprites m_LegAnim;
    public GameObject m_DizznessGo;
    public GameObject[] m_ManGos;
    public GameObject[] m_MonitorGos;
    public GameObject m_AnswerEffect;

    Sequence m_Tweener;
    private void OnEnable()
    {
        m_Tweener = DOTween.Sequence()
            .Append(m_LeftHands[0].rectTransform.DORotate(new Vector3(0, 0, -36), 0.25f).SetEase(Ease.Linear))
            .AppendCallback(() =>
            {
                m_LeftHands[0].enabled = false;
                m_LeftHands[1].enabled = true;
                m_HeadNormalAnim.Play();
            })
            .Append(m_LeftHands[1].rectTransform.DORotate(Vector3.zero, 0.25f).SetLoops(4, LoopType.Yoyo))
            .AppendCallback(() =>
            {
                m_LeftHands[0].enabled = true;
                m_LeftHands[1].enabled = false;
            })
            .Append(m_LeftHands[0].rectTransform.DORotate(Vector3.zero, 0.25f))
            .AppendCallback(()=> 
            {
                m_LegAnim.Play();
            })
            .Append(m_PenTrans.DOAnchorPosX(-45, 0.1f).SetLoops(14, LoopType.Yoyo))
            .AppendInterval(2).SetLoops(-1);
    }
    public void SetL8Key1()
    {
        Failed(3f);
        SoundManager.Instance.PlayEffect(SoundName.effect_spring);
        SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
        m_Tweener.Rewind(true);
        m_Tweener.Kill(false);
        m_LegAnim.Stop();
        m_HeadNormalAnim.Stop();
        m_LeftHands[0].enabled = true;
        m_LeftHands[1].enabled = false;
        m_LeftHands[0].rectTransform.rotation = Quaternion.identity;
        m_ManGos[0].SetActive(false); m_ManGos[1].SetActive(true);
        DOTween.Sequence()
            .Append(m_JokerTrans.DOScaleY(1, 0.2f))
            .AppendInterval(0.5f)
            .AppendCallback(()=> 
            {
                m_MonitorGos[1].SetActive(true);
            });

    }
    public void SetL8Bug()
    {
        m_BirdTrans.DOAnchorPos(new Vector2(-94, 115), 0.5f).SetDelay(0.5f);
    }
    public void Btn_HeadClick()
    {
        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if(bag.IsSelect("L8Apple") || bag.IsSelect("L8Bug"))
        {
            MyUtility.Shake(1);
            if(bag.IsSelect("L8Bug"))
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_surprise);

                m_ManGos[0].SetActive(false);
                m_ManGos[1].SetActive(true);
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
                m_Faces[0].enabled = false;
                m_DizznessGo.SetActive(true);
            }
            Failed(3f);
            m_Tweener.Rewind(true);
            m_Tweener.Kill(false);
            m_LegAnim.Stop();
            m_HeadNormalAnim.Stop();
            m_LeftHands[0].enabled = true;
            m_LeftHands[1].enabled = false;
            m_LeftHands[0].rectTransform.rotation = Quaternion.identity;

            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[1].SetActive(true);
            });
        }
        else if(bag.IsSelect("L8Blower"))
        {
            Success(3f);
            SoundManager.Instance.PlayEffect(SoundName.effect_fan);
            m_Tweener.Rewind(true);
            m_Tweener.Kill(false);
            m_LegAnim.Stop();
            m_HeadNormalAnim.Stop();
            m_HeadBlowAnim.Play();
            m_LeftHands[0].enabled = true;
            m_LeftHands[1].enabled = false;
            m_LeftHands[0].rectTransform.rotation = Quaternion.identity;
            m_Blower.enabled = true;
            m_Faces[0].enabled = false;
            m_Faces[1].enabled = true;
            CoroutineManager.Instance.DelayStart(0.2f, () =>
            {
                m_AnswerEffect.SetActive(true);
                CoroutineManager.Instance.DelayStart(0.8f, () =>
                {
                    m_MonitorGos[0].SetActive(true);
                });
            });
        }
        else return;
        bag.UseItem(true);
    }
}
public class Level9 : LevelBase
{
    public Image m_BlackNormal;
    public Image m_BlackDoubt;
    public Image m_ManNormal;
    public Image m_ManShocked;
    public Image m_RightHand;
    public Image m_DrinkWater;
    public Image m_DrinkCola;
    public Image m_ColaBig;
    public GameObject[] m_MonitorGo;
    public void DragL9Cola0()
    {
        Failed(2f);
        m_DrinkCola.enabled = true;
        m_RightHand.enabled = m_ManNormal.enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_drink);
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            m_DrinkCola.enabled = false;
            m_RightHand.enabled = m_ManNormal.enabled = true;
        });
    }
    public void DragL9Cola1()
    {
        Failed(2f);
        m_BlackNormal.enabled = false;
        m_BlackDoubt.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[1].SetActive(true);
        });
    }
    public void DragL9Water0()
    {
        Failed(2f);
        m_DrinkWater.enabled = true;
        m_RightHand.enabled = m_ManNormal.enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_drink);
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            m_DrinkWater.enabled = false;
            m_RightHand.enabled = m_ManNormal.enabled = true;
        });
    }
    public void DragL9Water1()
    {
        Failed(2f);
        m_BlackNormal.enabled = false;
        m_BlackDoubt.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[1].SetActive(true);
        });
    }
    public void DragL9Water2()
    {
        Success(2f);
        m_ColaBig.enabled = true;
        m_ManShocked.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[0].SetActive(true);
        });
    }
}
