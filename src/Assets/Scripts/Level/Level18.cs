/*
 * Runs level 18 through Window_Bag item selections and two flags set by separate calls. CatClick
 * trades a fish for the cat item or fails the level. SetL18Cross and SetL18Nail record progress
 * that GetL18Nail and SetL18Cat read later, so the cross must be set before the nail is taken, and
 * the nail before the cat is placed. Each outcome reports to LevelBase first and then swaps Image
 * states after 0.5s delays.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level18 : LevelBase
{
      public void CatClick()
      {
            Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // With L18Fish selected, the fish is spent and the cat sprite is hidden while the
            // matching L18Cat item is added to the bag; any other selection, including none, fails
            // the level.
            if (window.IsSelect("L18Fish"))
            {
                  SoundManager.Instance.PlayEffect(SoundName.effect_mio, 1f);
                  window.UseItem(true);
                  this.m_Cats[0].enabled = false;
                  window.GetItem(GameDataManager.GetBagInfo("L18Cat"), true, false);
            }
            else
            {
                  base.Failed(2f, true, false);
                  SoundManager.Instance.PlayEffect(SoundName.effect_mioAngry, 1f);
                  this.m_Cats[0].enabled = false;
                  this.m_Cats[1].enabled = true;
                  CoroutineManager.Instance.DelayStart(0.5f, delegate
                  {
                        this.m_MonitorGos[0].SetActive(true);
                  });
            }
      }

      public void SetL18Cross()
      {
            // Read by GetL18Nail; it is never reset here, so it stays true for the life of this
            // component.
            this.m_SetCross = true;
      }

      public void SetL18Nail()
      {
            this.m_SetNail = true;
      }

      public void SetL18Star()
      {
            // Lowers the fish 0.5s after the call, to y -55 over 1s.
            this.m_FishTrans.DOAnchorPosY(-55f, 1f, false).SetDelay(0.5f);
      }

      public void GetL18Nail()
      {
            // With the cross already set, taking the nail has no effect here apart from the state
            // it leaves; without it, the level fails and the vampire scene plays.
            if (!this.m_SetCross)
            {
                  base.Failed(2f, true, false);
                  CoroutineManager.Instance.DelayStart(0.5f, delegate
                  {
                        SoundManager.Instance.PlayEffect(SoundName.effect_vomit, 1f);
                        this.m_Vampires[0].enabled = false;
                        this.m_Vampires[1].enabled = true;
                        CoroutineManager.Instance.DelayStart(0.5f, delegate
                        {
                              SoundManager.Instance.PlayEffect(SoundName.effect_surprise, 1f);
                              this.m_Rag.enabled = (this.m_ManNormal.enabled = false);
                              // Shows both the scared man and the scared monitor, unlike
                              // SetL18Cat, which uses separate monitor objects from m_MonitorGos.
                              this.m_ManScare1.enabled = (this.m_MonitorScare.enabled = true);
                        });
                  });
            }
      }

      public void SetL18Cat()
      {
            // The outcome depends only on whether SetL18Nail ran earlier; success shows
            // m_ManScare2 and monitor entry 2, failure shows m_ManScare1 and monitor entry 1.
            if (this.m_SetNail)
            {
                  base.Success(2f, true, false);
                  CoroutineManager.Instance.DelayStart(0.5f, delegate
                  {
                        SoundManager.Instance.PlayEffect(SoundName.effect_surprise, 1f);
                        this.m_Rag.enabled = (this.m_ManNormal.enabled = false);
                        this.m_ManScare2.enabled = true;
                        CoroutineManager.Instance.DelayStart(0.5f, delegate
                        {
                              this.m_MonitorGos[2].SetActive(true);
                        });
                  });
            }
            else
            {
                  base.Failed(2f, true, false);
                  CoroutineManager.Instance.DelayStart(0.5f, delegate
                  {
                        SoundManager.Instance.PlayEffect(SoundName.effect_surprise, 1f);
                        this.m_Rag.enabled = (this.m_ManNormal.enabled = false);
                        this.m_ManScare1.enabled = true;
                        CoroutineManager.Instance.DelayStart(0.5f, delegate
                        {
                              this.m_MonitorGos[1].SetActive(true);
                        });
                  });
            }
      }

      public Image m_ManNormal;

      public Image m_ManScare1;

      public Image m_ManScare2;

      public Image m_Rag;

      public Image m_MonitorScare;

      public Image[] m_Cats;

      public Image[] m_Vampires;

      public RectTransform m_FishTrans;

      /// <summary>
      /// Entry 0 is the angry-cat failure, entry 1 the cat-without-nail failure and entry 2 the
      /// success, so at least three entries are needed.
      /// </summary>
      public GameObject[] m_MonitorGos;

      private bool m_SetCross;

      private bool m_SetNail;
}
