/*
 * Runs level 19 as a timed wasp flight: Open starts the animation, and the flags set by NestClick,
 * RemoveFlower and SetL19Pen decide the outcome. Those flags are read only when the wasp's second
 * leg ends, 4s after Open. Calls made before then change the result; later calls only affect the
 * flight if it has not yet chosen a branch. The outcomes are, in order of priority: the stirred
 * nest, the monitor flower still present (failure), the painting flower still present (failure)
 * and otherwise success. Each outcome reorders masks and flips the wasp's x scale to face the way
 * it flies.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level19 : LevelBase
{
      public override void Open()
      {
            // Moving to the last sibling draws the level above its siblings before it becomes
            // visible.
            base.transform.SetAsLastSibling();
            base.gameObject.SetActive(true);
            this.m_HandTrans.DOAnchorPosX(-24f, 0.5f, false).SetLoops(-1, LoopType.Yoyo);
            SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1f);
            this.m_WaspTrans.DOAnchorPosX(240f, 2f, false).OnComplete(delegate
            {
                  SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1f);
                  // Bringing the first mask to the front covers part of the wasp for this leg of
                  // the flight.
                  this.m_MaskTrans[0].SetAsLastSibling();
                  // Resetting the scale to (1,1) makes the wasp face its start direction whatever
                  // scale it had before.
                  this.m_WaspTrans.localScale = Vector2.one;
                  this.m_WaspTrans.DOAnchorPosX(170f, 2f, false).SetEase(Ease.Linear).OnComplete(delegate
                  {
                        SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1f);
                        // A stirred nest takes priority and only swaps the wasp sprite, because
                        // NestClick already failed the level and plays its own scene.
                        if (this.m_Rotate)
                        {
                              this.m_Wasps[0].enabled = false;
                              this.m_Wasps[1].enabled = true;
                        }
                        else if (!this.m_RemoveMonitorFlower)
                        {
                              this.Failed(2f, false, false);
                              this.m_Wasps[0].enabled = false;
                              this.m_Wasps[1].enabled = true;
                              this.m_WaspTrans.DOAnchorPos(new Vector2(0f, -15f), 0.5f, false).SetDelay(0.5f).OnComplete(delegate
                              {
                                    SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare, 1f);
                                    SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1f);
                                    this.m_MonitorGo.SetActive(false);
                                    this.m_MonitorScare.enabled = true;
                              });
                        }
                        else if (!this.m_RemovePaintFlower)
                        {
                              this.m_Wasps[0].enabled = false;
                              this.m_Wasps[1].enabled = true;
                              this.m_WaspTrans.DOAnchorPos(new Vector2(-150f, 20f), 1f, false).SetDelay(0.5f).OnComplete(delegate
                              {
                                    SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1f);
                                    // Flipping x before the zigzag makes the wasp face its
                                    // direction of travel; each half loop flips it again. With 3
                                    // yoyo loops it goes to 150, back to -150 and to 150 again,
                                    // ending at x 150 before the final dive.
                                    this.m_WaspTrans.localScale = new Vector2(-1f * this.m_WaspTrans.localScale.x, 1f);
                                    this.m_WaspTrans.DOAnchorPosX(150f, 1f, false).SetLoops(3, LoopType.Yoyo).SetEase(Ease.Linear).OnStepComplete(delegate
                                    {
                                          this.m_WaspTrans.localScale = new Vector2(-1f * this.m_WaspTrans.localScale.x, 1f);
                                    }).OnComplete(delegate
                                    {
                                          SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1f);
                                          this.m_WaspTrans.DOAnchorPos(new Vector2(-75f, -60f), 0.5f, false).SetDelay(0.5f).OnComplete(delegate
                                          {
                                                this.m_WaspTrans.localScale = new Vector2(-1f * this.m_WaspTrans.localScale.x, 1f);
                                                SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1f);
                                                SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare, 1f);
                                                this.m_MonitorGo.SetActive(false);
                                                this.m_MonitorScare.enabled = true;
                                                this.Failed(1f, false, false);
                                          });
                                    });
                              });
                        }
                        else
                        {
                              // Both flowers are gone, so success is reported at once and the wasp
                              // turns back and flies out behind the second mask.
                              this.Success(2f, false, true);
                              this.m_WaspTrans.DOAnchorPosX(130f, 0.5f, false).OnComplete(delegate
                              {
                                    this.m_MaskTrans[1].SetAsLastSibling();
                                    this.m_WaspTrans.localScale = new Vector2(-1f, 1f);
                                    this.m_WaspTrans.DOAnchorPosX(170f, 0.5f, false);
                              });
                        }
                  });
            });
      }

      /// <summary>
      /// Fails the level at once and sets m_Rotate, so that if Open's flight has not yet chosen a
      /// branch it takes the quiet nest branch instead of a second failure scene.
      /// </summary>
      public void NestClick()
      {
            this.Failed(4f, false, false);
            this.m_Rotate = true;
            this.m_NestTrans.DOPunchRotation(new Vector3(0f, 0f, 20f), 1f, 10, 1f).OnComplete(delegate
            {
                  for (int i = 0; i < this.m_RedEyes.Length; i++)
                  {
                        // A copy of the loop variable is needed because all iterations share one
                        // variable i, and the delayed closures would otherwise read its final
                        // value.
                        int index = i;
                        // Eyes appear 0.25s apart; with four entries the delays are 0, 0.25, 0.5
                        // and 0.75s. The wasp sound below is not delayed, so it plays once per eye
                        // at the same moment.
                        CoroutineManager.Instance.DelayStart(0.25f * i, delegate
                        {
                              this.m_RedEyes[index].enabled = true;
                        });
                        SoundManager.Instance.PlayEffect(SoundName.effect_wasp, 1f);
                  }
                  // The scare comes 1s after the punch rotation ends, after every eye in a list of
                  // up to four has appeared.
                  CoroutineManager.Instance.DelayStart(1f, delegate
                  {
                        SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare, 1f);
                        SoundManager.Instance.PlayEffect(SoundName.effect_surprise, 1f);
                        this.m_MonitorGo.SetActive(false);
                        this.m_ManGo.SetActive(false);
                        this.m_MonitorScare.enabled = (this.m_ManScare.enabled = true);
                  });
            });
      }

      public void RemoveFlower()
      {
            // Read once by Open's flight; clearing the monitor flower is the first of the two
            // conditions for success.
            this.m_RemoveMonitorFlower = true;
      }

      public void SetL19Pen()
      {
            // Clears the painting flower; success needs both this flag and m_RemoveMonitorFlower
            // set before the check in Open.
            this.m_RemovePaintFlower = true;
      }

      public Image[] m_Wasps;

      public Image m_MonitorScare;

      public Image m_ManScare;

      public Image[] m_RedEyes;

      public RectTransform[] m_MaskTrans;

      public RectTransform m_WaspTrans;

      public RectTransform m_NestTrans;

      public RectTransform m_HandTrans;

      public GameObject m_MonitorGo;

      public GameObject m_ManGo;

      private bool m_RemoveMonitorFlower;

      private bool m_RemovePaintFlower;

      private bool m_Rotate;
}
