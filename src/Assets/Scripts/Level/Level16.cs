/*
 * Runs a level where the m_Thors image is built up in stages by clicking it with bag items. Tree
 * and stone set the background, the hammer is mounted, and later clicks either smash both props to
 * unlock an axe stage or fail. The bool fields carry this progress between clicks. Each outcome
 * calls Success or Failed before its tween and delay chain plays, and ManClick fails in both of
 * its branches.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level16 : LevelBase
{
    //黑背景覆盖
    public Image m_Dark;
    //叛徒锤子背景
    public Image m_Hummer;
    //白色灯光背景
    public Image m_Light;
    //正常人脸
    public Image m_Normal;
    //生气
    public Image m_Angry;
    //惊吓
    public Image m_Shocked;
    //肿大手
    public Image m_Swelling;

    //右手各种形状
    public Image[] m_RightHands;
    //右手闪光特效
    public Image m_HandEffect;

    //锤头不同形状
    public Image[] m_Thors;
    //闪光人
    public Image m_Blinder;

    //背景图
    public Image m_Tree;
    public Image m_Stone;
    //得分
    public Image m_Score;

    public GameObject[] m_MonitorGos;

    private bool m_GetHummer;
    private bool m_GetAxe;
    private bool m_SetHummer;

    //雷神锤击打背景物体
    public void ThorClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Prop items are tested before m_SetHummer, so tree and stone can still be placed after
        // the hammer is mounted.
        if (bag.IsSelect("L16Tree"))
        {
            bag.UseItem();
            m_Tree.enabled = true;
        }else if (bag.IsSelect("L16Stone"))
        {
            bag.UseItem();
            m_Stone.enabled = true;
        }
        else if (bag.IsSelect("L16Hummer"))
        {
            bag.UseItem();
            // The first hammer image is made transparent rather than disabled, while m_Thors[1]
            // shows the mounted hammer.
            m_Thors[0].color = Color.clear;
            m_Thors[1].enabled = true;
            m_SetHummer = true;
        }
        else if (m_SetHummer)
        {
            // With both props present the click smashes them instead of ending the level. Without
            // them it wins if m_GetAxe is set, and otherwise fails.
            if (m_Stone.enabled&&m_Tree.enabled)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
                // raycastTarget is raised for the 0.5 s of the smash and cleared in the same
                // callback that sets m_GetAxe.
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                m_Thors[1].enabled = false;
                m_Thors[2].enabled = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                 {
                     // Hiding tree and stone here makes the next click fail the first test and
                     // reach the m_GetAxe branch.
                     m_Tree.enabled = m_Blinder.enabled = m_Stone.enabled = m_Thors[2].enabled = false;
                     m_Thors[4].enabled = true;
                     m_GetAxe = true;
                     UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                 });
            }else if (m_GetAxe)
            {
                Success(3, ignoreTime: false);
                m_Thors[4].enabled = false;
                m_Thors[5].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_eletric);
                
                // The flash darkens to 0.75 alpha in 0.1 s while m_Light fills over 0.25 s. The
                // fill then empties from origin 0 and the dark fades out.
                m_Dark.DOFade(0.75f,0.1f);
                m_Light.DOFillAmount(1, 0.25f).OnComplete(() =>
                 {
                     m_Light.fillOrigin = 0;
                     m_Light.DOFillAmount(0, 0.25f);
                     m_Dark.DOFade(0, 0.1f);
                 });
                // Win timeline: broken sound and hand swap at 0.5 s, shocked face at 1.0 s,
                // monitor 0 at 1.5 s.
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                 {
                     SoundManager.Instance.PlayEffect(SoundName.effect_broken);
                     m_RightHands[0].enabled = false;
                     m_RightHands[2].enabled = true;
                     CoroutineManager.Instance.DelayStart(0.5f, () =>
                     {
                         m_Shocked.enabled = true;
                         CoroutineManager.Instance.DelayStart(0.5f, () =>
                          {
                              m_MonitorGos[0].SetActive(true);
                          });
                     });
                 });
            }
            else
            {
                // A mounted hammer without both props and without the axe fails with the same
                // flash.
                Failed(3,ignoreTime:false);
                m_Thors[1].enabled = false;
                m_Thors[2].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_eletric);
                m_Dark.DOFade(0.75f, 0.1f);
                m_Light.DOFillAmount(1, 0.25f).OnComplete(() =>
                {
                    m_Light.fillOrigin = 0;
                    m_Light.DOFillAmount(0, 0.25f);
                    m_Dark.DOFade(0, 0.1f);
                });

                // At 1 s the score image fades out while moving to y 240 over 1 s, and at 1.5 s
                // the hammer breaks into m_Thors[3].
                CoroutineManager.Instance.DelayStart(1f, () =>
                 {
                     SoundManager.Instance.PlayEffect(SoundName.effect_snap);
                     m_RightHands[0].enabled = false;
                     m_RightHands[1].enabled = m_HandEffect.enabled = m_Score.enabled = true;
                     m_Score.DOFade(0, 1f);
                     m_Score.rectTransform.DOAnchorPosY(240, 1f);
                     CoroutineManager.Instance.DelayStart(0.5f, () =>
                      {
                          SoundManager.Instance.PlayEffect(SoundName.effect_broken);
                          m_Thors[2].enabled = m_HandEffect.enabled = false;
                          m_Thors[3].enabled = true;
                      });
                 });
            }
        }
    }

    public void ManClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // The hammer swings to (73, 38) and -115 degrees over 0.25 s, the face swaps on
        // completion, and monitor 1 follows 0.5 s later.
        if (bag.IsSelect("L16Hummer"))
        {
            Failed(2, ignoreTime: false);
            bag.UseItem();
            m_Hummer.enabled = true;
            m_Hummer.rectTransform.DOAnchorPos(new Vector2(73, 38), 0.25f);
            m_Hummer.rectTransform.DORotate(new Vector3(0, 0, -115), 0.25f).OnComplete(() =>
            {
                m_Normal.enabled = false;
                m_Swelling.enabled = m_Angry.enabled = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_Hummer.enabled = false;
                    m_MonitorGos[1].SetActive(true);
                });
            });
        }
        else
        {
            // Any other click calls Failed(3). Monitor 0 shows at once, the snap comes at 0.5 s,
            // the hand effect hides at 0.75 s, and monitor 1 replaces monitor 0 at 1.0 s.
            Failed(3, ignoreTime: false);
            m_MonitorGos[0].SetActive(true);
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_snap);
                m_RightHands[0].enabled = false;
                m_RightHands[1].enabled = m_HandEffect.enabled = m_Score.enabled = true;
                m_Score.DOFade(0, 1f);
                m_Score.rectTransform.DOAnchorPosY(240, 1f);
                CoroutineManager.Instance.DelayStart(0.25f, () =>
              {
                  m_HandEffect.enabled = false;
              });

                CoroutineManager.Instance.DelayStart(0.5f, () =>
                  {
                      m_MonitorGos[0].SetActive(false);
                      m_MonitorGos[1].SetActive(true);
                  });
            });
        }
    }
}
