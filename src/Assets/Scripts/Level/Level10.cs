/*
 * Level where the player gives a man one of three waters from the bag. An idle loop nods his head,
 * shakes his pen and shows a happy face. Plain water leads to success. Hot water burns him and
 * fails. Cold water plays a drink animation and fills one belly image per drink, failing on the
 * fourth. m_Tweener is shared by all branches and is rewound or killed to stop the idle loop
 * before each reaction.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class Level10 : LevelBase
{
    public Image[] m_Belly;
    public Image m_Happy;
    public Image m_Hot;
    public Image m_Water;
    public Image m_Smash;
    public Image m_LeftHand;

    public RectTransform m_HeadTrans;
    public RectTransform m_PenTrans;
    public RectTransform m_HandTrans;

    public PlayFrameBySprites m_LegAnim;

    public GameObject[] m_ManGos;
    public GameObject[] m_MonitorGo;

    private Sequence m_Tweener;
    private Sequence m_DrinkTweener;

    /// <summary>
    /// Count of cold-water drinks taken; it indexes m_Belly, so m_Belly needs at least four
    /// entries.
    /// </summary>
    private int m_DrinkTime;

    /// <summary>
    /// The pen wiggle is inserted at 0.5 s as 16 half-swings of 0.1 s, so it ends at 2.1 s. The
    /// steps appended after it start from there, and the whole sequence restarts forever.
    /// </summary>
    void OnEnable()
    {
        m_Tweener = DOTween.Sequence()
                           .Append(m_HeadTrans.DORotate(new Vector3(0f, 0f, 90f), 0.5f))
                           .AppendCallback(() =>
                           {
                               m_Happy.enabled = true;
                               m_LegAnim.Play();
                           })
                           .Append(m_HeadTrans.DORotate(new Vector3(0f, 0f, 20f), 0.5f))
                           .Insert(0.5f, m_PenTrans.DOAnchorPosX(-45f, 0.1f, false).SetLoops(16, LoopType.Yoyo))
                           .AppendCallback(() => 
                           {
                               m_Happy.enabled = false;
                           })
                           .AppendInterval(2f)
                           .SetLoops(-1, LoopType.Restart);
    }

    void OnDisable()
    {
        m_Tweener.Kill(false);
    }

    /// <summary>
    /// Acts on whichever water is selected. With none selected it returns before UseItem, so
    /// nothing is consumed.
    /// </summary>
    public void ManClick()
    {
        Window_Bag myBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (myBag.IsSelect("L10Water"))
        {
            Success(3f);
            // Lines the water up with the smash point horizontally so the drop below only moves it
            // vertically.
            m_Water.rectTransform.anchoredPosition = new Vector2(m_Smash.rectTransform.anchoredPosition.x,
                m_Water.rectTransform.anchoredPosition.y);
            m_Water.rectTransform.DOAnchorPosY(m_Smash.rectTransform.anchoredPosition.y, 0.1f, false).SetDelay(0.5f).OnComplete(() => 
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_glass, 1f);
                m_Smash.enabled = true;
                m_Water.enabled = false;
                // Rewinding before killing puts head and pen back at their start poses rather than
                // leaving them mid-tween.
                m_Tweener.Rewind(true);
                m_Tweener.Kill(false);
                m_ManGos[0].SetActive(false);
                m_ManGos[1].SetActive(true);
                CoroutineManager.Instance.DelayStart(0.5f, () => 
                {
                    m_MonitorGo[0].SetActive(true);
                });
            });
            m_Water.color = Color.white;
        }
        else if (myBag.IsSelect("L10HotWater"))
        {
            Failed(3f);
            m_Tweener.Rewind(true);
            m_Tweener.Kill(false);
            m_LegAnim.Stop();
            m_Happy.enabled = false;
            m_LeftHand.enabled = true;
            m_HeadTrans.DORotate(new Vector3(0f, 0f, -10f), 0.25f);
            m_HandTrans.DORotate(new Vector3(0f, 0f, -48f), 0.25f);
            CoroutineManager.Instance.DelayStart(0.5f, () => 
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_hot, 1f);
                m_Hot.enabled = true;
                CoroutineManager.Instance.DelayStart(0.25f, () => 
                {
                    m_MonitorGo[1].SetActive(true);
                });
            });
        }
        else if (myBag.IsSelect("L10ColdWater"))
        {
            // Auto-kill is turned off so the idle loop survives the rewind and can be restarted
            // after the drink. It is turned back on once the drink finishes without failing.
            m_Tweener.SetAutoKill(false);
            m_Tweener.Rewind(true);
            m_LegAnim.Stop();
            m_Happy.enabled = false;
            m_LeftHand.enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_drink, 1f);
            // The drink sequence is built once and kept (auto-kill off). Later cold-water clicks
            // just restart it.
            if (m_DrinkTweener == null)
            {
                m_DrinkTweener = DOTween.Sequence()
                          .Append(m_HeadTrans.DORotate(new Vector3(0f, 0f, -10f), 0.25f))
                          .Insert(0.25f, m_HandTrans.DORotate(new Vector3(0f, 0f, -48f), 0.25f))
                          .AppendInterval(0.5f)
                          .Append(m_HeadTrans.DORotate(new Vector3(0f, 0f, 20f), 0.25f))
                          .Insert(0.75f, m_HandTrans.DORotate(new Vector3(0f, 0f, -25f), 0.25f))
                          .AppendCallback(() =>
                          {
                              m_LeftHand.enabled = false;
                              m_Water.color = Color.white;
                          })
                          .AppendInterval(0.5f)
                          .AppendCallback(() =>
                          {
                              // Example: the first drink shows m_Belly[0] and makes the count 1.
                              // The fourth shows m_Belly[3], makes it 4, and triggers vomiting and
                              // failure.
                              m_Belly[m_DrinkTime].enabled = true;
                              m_DrinkTime++;
                              if (m_DrinkTime >= 4)
                              {
                                  SoundManager.Instance.PlayEffect(SoundName.effect_vomit, 1f);
                                  m_ManGos[0].SetActive(false);
                                  m_ManGos[2].SetActive(true);
                                  m_Tweener.Kill(false);
                                  m_DrinkTweener.Kill(false);
                                  m_MonitorGo[1].SetActive(true);
                                  Failed(1.5f);
                              }
                              else
                              {
                                  // Fewer than four drinks: resumes the idle loop and makes the
                                  // water clickable again.
                                  m_Tweener.Restart();
                                  m_Tweener.SetAutoKill(true);
                                  m_Water.raycastTarget = true;
                              }
                          })
                          .SetAutoKill(false);
            }
            else
            {
                m_DrinkTweener.Restart(true, -1f);
            }
        }
        else
            return;
        myBag.UseItem(true);
    }
}
