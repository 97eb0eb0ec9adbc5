/*
 * Runs this level's scene: while enabled, a looping DOTween sequence turns the head, swaps the
 * face and wiggles the pen. Two public handlers end the level, SetL3Fan through Success and
 * Btn_SkirtClick through Failed. Both kill that sequence and reset the head rotation first, so the
 * next loop step cannot overwrite the pose they set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level3 : LevelBase
{
    public Image[] m_Faces;
    public Image m_Pen;
    public Image m_Hand;

    public Image[] m_Skirts;

    public Image[] m_Bodies;

    public RectTransform m_HeadTrans;
    public PlayFrameBySprites m_SkirtUpAnim;

    public GameObject[] m_MonitorGos;
    
    /// <summary>
    /// Created in OnEnable and killed in OnDisable and in both handlers. One pass lasts 0.3 + 0.3 +
    /// 0.3 + 1.6 (16 yoyo steps of 0.1s) + 2 = 4.5 seconds before it repeats.
    /// </summary>
    private Sequence m_Tweener;

    private void OnEnable()
    {
        m_Tweener = DOTween.Sequence()
            .Append(m_HeadTrans.DORotate(new Vector3(0f, 0f, 45f), 0.3f))
            .AppendCallback(() =>
            {
                m_Faces[0].enabled = false;
                m_Faces[1].enabled = true;
            })
            .AppendInterval(0.3f)
            .Append(m_HeadTrans.DORotate(Vector3.zero, 0.3f))
            .Append(m_Pen.rectTransform.DOAnchorPosX( -100f, 0.1f).SetLoops(16, LoopType.Yoyo))
            .AppendCallback(() =>
            {
                m_Faces[1].enabled = false;
                m_Faces[0].enabled = true;
            })
            .AppendInterval(2f)
            .SetLoops(-1);
    }

    private void OnDisable()
    {
        m_Tweener.Kill();
    }

    public void SetL3Fan()
    {
        Success(3f);
        m_Tweener.Kill();
        m_HeadTrans.localRotation = Quaternion.identity;
        // The chained assignment hides the plain skirt and both looping faces at once; the raised
        // skirt is then played frame by frame from m_SkirtUpAnim.
        m_Skirts[0].enabled = m_Faces[0].enabled = m_Faces[1].enabled = false;
        m_Skirts[1].enabled = m_Faces[2].enabled = true;
        m_SkirtUpAnim.Play();
        
        SoundManager.Instance.PlayEffect(SoundName.effect_fan, 1);
        CoroutineManager.Instance.DelayStart(1, () => { m_MonitorGos[0].SetActive(true); });
    }
    
    public void Btn_SkirtClick()
    {
        Failed(2.5f);
        SoundManager.Instance.PlayEffect(SoundName.effect_surprise, 1);
        m_Tweener.Kill();
        m_HeadTrans.localRotation = Quaternion.identity;
        m_Faces[1].enabled = m_Faces[0].enabled = m_Bodies[0].enabled = m_Skirts[0].enabled = m_Pen.enabled = m_Hand.enabled = false;
        // Shows the third frame of the skirt animation as a still, already raised skirt instead of
        // playing the frames.
        m_Skirts[1].sprite = m_SkirtUpAnim.m_SpriteList[2];
        m_Faces[3].enabled = m_Skirts[1].enabled = m_Bodies[1].enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () => { m_MonitorGos[1].SetActive(true); });
    }
}
