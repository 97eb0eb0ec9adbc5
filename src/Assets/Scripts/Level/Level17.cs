/*
 * Runs level 17, a snow scene driven by Window_Bag item selections: SnowManClick and ForkClick
 * read which bag item is selected, spend it and switch Image components on and off to show the
 * result. Each outcome reports success or failure to LevelBase first and then plays a chain of
 * tweens and CoroutineManager delays. m_Tweener is a looping answer-bubble sequence that OnEnable
 * builds and OnDisable kills. Both click handlers rewind or restart it to stop the bubble or to
 * show the heart. The snow woman is assembled across calls, and ForkClick uses the enabled state
 * of the m_SnowWomans entries as its only progress record.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level17 : LevelBase
{
      public void SetL17Lighter2()
      {
            m_BergAnim.Play();
      }

      public void SnowManClick()
      {
            // Only the currently selected item decides the branch, so with no matching selection
            // neither branch runs and nothing changes.
            Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (window.IsSelect("L17Lighter"))
            {
                  // Failure is reported before the animation, so the effects below play while the
                  // level is already failing.
                  base.Failed(3f, true, false);
                  SoundManager.Instance.PlayEffect(SoundName.effect_fire, 1f);
                  window.UseItem(true);
                  // Rewinding the answer sequence resets the bubble and stops it, so no random
                  // answer keeps cycling over the melted snowman.
                  m_Tweener.Rewind(true);
                  this.m_SnowMans[0].enabled = false;
                  // Entries 3 and 4 together form the melted look that replaces the standing
                  // snowman in entry 0.
                  this.m_SnowMans[3].enabled = (this.m_SnowMans[4].enabled = true);
                  // The crying face comes 0.5s after the fire, and the monitor appears 0.5s after
                  // that, about 1s after the click.
                  CoroutineManager.Instance.DelayStart(0.5f, delegate
                  {
                        SoundManager.Instance.PlayEffect(SoundName.effect_cry, 1f);
                        this.m_ManNormal.SetActive(false);
                        this.m_ManCry.enabled = true;
                        CoroutineManager.Instance.DelayStart(0.5f, delegate
                        {
                              this.m_MonitorGo.SetActive(true);
                        });
                  });
            }
            else if (window.IsSelect("L17SnowBall"))
            {
                  base.Failed(5f, true, false);
                  window.UseItem(true);
                  this.m_SnowBalls[0].enabled = true;
                  RectTransform trans = this.m_SnowBalls[0].rectTransform;
                  // Two 0.15s spins take 0.3s, so the 0.1s move ends well before the OnComplete
                  // that starts the bounce.
                  trans.DOAnchorPos(new Vector2(200f, 0f), 0.1f, false);
                  trans.DORotate(new Vector3(0f, 0f, -360f), 0.15f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).OnComplete(delegate
                  {
                        SoundManager.Instance.PlayEffect(SoundName.effect_catch, 1f);
                        trans.DOAnchorPosX(270f, 0.3f, false);
                        trans.DOAnchorPosY(-140f, 0.3f, false).SetEase(Ease.OutBounce).OnComplete(delegate
                        {
                              this.m_Tweener.Rewind(true);
                              this.m_SnowMans[0].enabled = false;
                              this.m_SnowMans[2].enabled = true;
                              // trans is reassigned to the second ball here, so the later closures
                              // that capture it animate m_SnowBalls[1] and not the first ball.
                              trans = this.m_SnowBalls[1].rectTransform;
                              this.m_SnowBalls[1].DOFade(1f, 0.5f).OnComplete(delegate
                              {
                                    CoroutineManager.Instance.DelayStart(0.5f, delegate
                                    {
                                          SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1f);
                                          trans.DORotate(new Vector3(0f, 0f, -360f), 0.1f, RotateMode.FastBeyond360).SetLoops(8, LoopType.Restart);
                                          trans.DOAnchorPos(Vector2.zero, 0.25f, false);
                                          // Scaling to 15 while moving to the origin makes the
                                          // thrown ball fill the view. The 0.1s spin looped 8
                                          // times lasts 0.8s, longer than this 0.25s move.
                                          trans.DOScale(new Vector2(15f, 15f), 0.25f).OnComplete(delegate
                                          {
                                                SoundManager.Instance.PlayEffect(SoundName.effect_catch, 3f);
                                                trans.DOAnchorPosY(-1400f, 5f, false);
                                          });
                                    });
                              });
                        });
                  });
            }
      }

      /// <summary>
      /// Entry 0 is the tree part and entry 1 the snowball part, and they may be added in either
      /// order. Whichever is added second finds the other already enabled, hides both and shows the
      /// full figure in entry 2. Once entry 2 is on, the bow gives success and the lighter gives
      /// failure. Before that, the lighter burns whichever single part is present.
      /// </summary>
      public void ForkClick()
      {
            Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (window.IsSelect("L17SnowBall"))
            {
                  window.UseItem(true);
                  this.m_SnowWomans[1].enabled = true;
                  // If the tree part is not there yet, only entry 1 stays on and the figure waits
                  // for ForkClick with L17Tree.
                  if (this.m_SnowWomans[0].enabled)
                  {
                        this.m_SnowWomans[0].enabled = (this.m_SnowWomans[1].enabled = false);
                        this.m_SnowWomans[2].enabled = true;
                  }
            }
            else if (window.IsSelect("L17Tree"))
            {
                  window.UseItem(true);
                  this.m_SnowWomans[0].enabled = true;
                  if (this.m_SnowWomans[1].enabled)
                  {
                        this.m_SnowWomans[0].enabled = (this.m_SnowWomans[1].enabled = false);
                        this.m_SnowWomans[2].enabled = true;
                  }
            }
            else if (this.m_SnowWomans[2].enabled)
            {
                  if (window.IsSelect("L17SnowBow"))
                  {
                        base.Success(4f, true, false);
                        window.UseItem(true);
                        this.m_SnowWomans[3].enabled = true;
                        CoroutineManager.Instance.DelayStart(0.5f, delegate
                        {
                              this.m_Answer.sprite = this.m_HeartSprite;
                              this.m_Answer.SetNativeSize();
                              // Clearing the step callback stops OnEnable's random sprite swap, so
                              // the heart sprite set above survives every loop of the restarted
                              // sequence.
                              this.m_Tweener.OnStepComplete(null);
                              this.m_Tweener.Restart(true, -1f);
                              SoundManager.Instance.PlayEffect(SoundName.effect_wink, 1f);
                              this.m_SnowMans[0].enabled = false;
                              this.m_SnowMans[1].enabled = true;
                              CoroutineManager.Instance.DelayStart(0.5f, delegate
                              {
                                    this.m_Heart.enabled = true;
                                    // Infinite yoyo loops pulse the heart toward unit scale and
                                    // back, and MyUtility.Shake(3) runs at each half cycle.
                                    // Nothing here stops the pulse; it ends only when the tween is
                                    // killed elsewhere.
                                    this.m_Heart.rectTransform.DOScale(Vector2.one, 0.1f).SetLoops(-1, LoopType.Yoyo).OnStepComplete(delegate
                                    {
                                          MyUtility.Shake(3);
                                    });
                                    CoroutineManager.Instance.DelayStart(0.5f, delegate
                                    {
                                          this.m_LegAnim.Stop();
                                          this.m_Happy.enabled = false;
                                          this.m_Sad.enabled = true;
                                    });
                              });
                        });
                  }
                  else if (window.IsSelect("L17Lighter"))
                  {
                        base.Failed(2f, true, false);
                        SoundManager.Instance.PlayEffect(SoundName.effect_fire, 1f);
                        window.UseItem(true);
                        this.m_SnowWomans[2].enabled = false;
                        // Burning the full figure shows the tree part (entry 0) with the melt
                        // overlay (entry 4).
                        this.m_SnowWomans[0].enabled = (this.m_SnowWomans[4].enabled = true);
                  }
            }
            else if (this.m_SnowWomans[0].enabled)
            {
                  if (window.IsSelect("L17Lighter"))
                  {
                        base.Failed(2f, true, false);
                        SoundManager.Instance.PlayEffect(SoundName.effect_burn, 1f);
                        window.UseItem(true);
                        this.m_SnowWomans[0].enabled = false;
                        this.m_SnowWomans[5].enabled = true;
                  }
            }
            else if (this.m_SnowWomans[1].enabled && window.IsSelect("L17Lighter"))
            {
                  base.Failed(2f, true, false);
                  SoundManager.Instance.PlayEffect(SoundName.effect_fire, 1f);
                  window.UseItem(true);
                  this.m_SnowWomans[1].enabled = false;
                  this.m_SnowWomans[4].enabled = true;
            }
      }

      /// <summary>
      /// The sequence is rebuilt on every enable because OnDisable kills it. Timeline: fade in
      /// 0–0.5s; move to x -160 and y 110 from 0.5–1s; then from 1s to 3.5s an x sway (5 yoyo loops
      /// of 0.5s), a drop to y -76 and 10 shake loops of 0.25s all overlap; fade out 3.5–3.75s;
      /// wait 2s; repeat every 5.75s.
      /// </summary>
      private void OnEnable()
      {
            RectTransform trans = this.m_Answer.rectTransform;
            this.m_Tweener = DOTween.Sequence().OnStepComplete(delegate
            {
                  // Sequence OnStepComplete fires at the end of each loop, so every cycle shows a
                  // random answer sprite. Random.Range with ints excludes the upper bound, which
                  // keeps the index valid, but the array needs at least one sprite.
                  this.m_Answer.sprite = this.m_AnswerSprites[UnityEngine.Random.Range(0, this.m_AnswerSprites.Length)];
                  this.m_Answer.SetNativeSize();
            }).Append(m_Answer.DOFade(1f, 0.5f)).Append(trans.DOAnchorPosX(-160f, 0.5f, false)).Insert(0.5f, trans.DOAnchorPosY(110f, 0.5f, false).SetEase(Ease.OutCubic)).Append(trans.DOAnchorPosX(-130f, 0.5f, false).SetLoops(5, LoopType.Yoyo).SetEase(Ease.Linear)).Insert(1f, trans.DOAnchorPosY(-76f, 2.5f, false)).Insert(1f, trans.DOShakeRotation(0.25f, new Vector3(0f, 0f, 30f), 1, 90f, true).SetLoops(10, LoopType.Yoyo)).Append(m_Answer.DOFade(0f, 0.25f)).AppendInterval(2f).SetLoops(-1, LoopType.Restart);
      }

      private void OnDisable()
      {
            // Kill(false) stops the sequence where it is without jumping to its end state.
            this.m_Tweener.Kill(false);
      }

      public Image m_ManCry;

      public Image m_Heart;

      public Image[] m_SnowBalls;

      public Image m_Sad;

      public Image m_Happy;

      public Image[] m_SnowWomans;

      public Image[] m_SnowMans;

      public Image m_Answer;

      public Sprite[] m_AnswerSprites;

      public Sprite m_HeartSprite;

      public PlayFrameBySprites m_BergAnim;

      public PlayFrameBySprites m_LegAnim;

      public GameObject m_ManNormal;

      public GameObject m_MonitorGo;

      /// <summary>
      /// Built in OnEnable and killed in OnDisable, so calls to it are only valid while the
      /// component is enabled.
      /// </summary>
      private Sequence m_Tweener;
}
