/*
 * Loops a scene in which a spell trigger shakes, a cupboard opens, a head rises, a ball is thrown
 * and vanishes, and then a pen wobbles while a leg animates. The whole cycle is one DOTween
 * sequence in m_Tweener. GetL24Ball restarts it from the top. SetL24Spell rewinds it, then plays
 * the winning reaction through timed callbacks. The trigger accepts clicks only while the cupboard
 * is shut.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level24 : LevelBase
{
	private Sequence m_Tweener;
	public Image[] m_Faces;
	public Image m_Ball;
	public Image[] m_Spells;
	public Image m_CupboardOpen;
	public Image m_SetSpellTrigger;
	public Image m_Head2;
	public RectTransform m_HeadTrans;
	public RectTransform m_PenTrans;
	public RectTransform m_RightHandTrans;
	public PlayFrameBySprites m_LegAnim;
	public GameObject m_Monitor;

	private void OnEnable()
	{
		// Timeline: shake 0–1 s, head up 1–1.5 s, ball flight 1.5–2.5 s with its scale-up inserted
		// at 1–2 s. The arm swings out 1.5–2 s and back 2.5–3 s, and the head drops 2–2.5 s. Pen
		// and leg start at 3 s, faces are restored at 5 s, and the loop restarts at 7 s.
		m_Tweener = DOTween.Sequence()
		.AppendCallback(delegate
		{
			SoundManager.Instance.PlayEffect(SoundName.effect_magicCircle);
		})
		.Append(m_SetSpellTrigger.rectTransform.DOShakeScale(1f, 0.05f, 100, 90))
		.AppendCallback(delegate
		{
			SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
			m_CupboardOpen.enabled = true;
			// The trigger stays unclickable from 1 s until the head-down tween ends at 2.5 s.
			m_SetSpellTrigger.raycastTarget = false;
		})
		.Append(m_HeadTrans.DOAnchorPosY(40, 0.5f))
		.AppendCallback(delegate
		{
			m_Ball.rectTransform.anchoredPosition = new Vector2(201f, -48f);
			m_Ball.color = Color.white;
			m_Ball.enabled = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_throw);
		})
		.Append(m_Ball.rectTransform.DOJumpAnchorPos(new Vector2(110f, -28f), 100f, 1, 1f).OnComplete(delegate
		{
			m_Ball.enabled = false;
			SoundManager.Instance.PlayEffect(SoundName.effect_getCoin);
		}))
		.Insert(1f, m_Ball.rectTransform.DOScale(Vector3.one, 1f))
		.Insert(1.5f, m_RightHandTrans.DORotate(new Vector3(0f, 0f, -145f), 0.5f))
		.Append(m_RightHandTrans.DORotate(Vector3.zero, 0.5f))
		.Insert(2f, m_HeadTrans.DOAnchorPosY(0f, 0.5f).OnComplete(delegate
		{
			SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
			m_CupboardOpen.enabled = false;
			m_SetSpellTrigger.raycastTarget = true;
		}))
		.AppendCallback(delegate
		{
			// This pen tween is started outside the sequence, so rewinding the sequence does not
			// stop it. Its 8 half-trips of 0.25 s last 2 s. SetL24Spell ends it with DOKill.
			m_PenTrans.DOAnchorPosX(-45f, 0.25f).SetLoops(8, LoopType.Yoyo);
			m_LegAnim.Play();
			m_Faces[0].enabled = false;
			m_Faces[1].enabled = true;
		})
		.AppendInterval(2f)
		.AppendCallback(delegate
		{
			m_Faces[0].enabled = true;
			m_Faces[1].enabled = false;
		})
		.AppendInterval(2f).SetLoops(-1, LoopType.Restart);
	}

	private void OnDisable()
	{
		m_Tweener.Kill();
	}

	public void GetL24Ball()
	{
		// Restart jumps to time 0 and plays, so a paused or mid-cycle loop begins again from the
		// shake.
		m_Tweener.Restart();
	}

	public void SetL24Ball()
	{
		m_Spells[0].DOFade(0, 1f);
		m_Spells[1].DOFade(1, 1f);
	}

	public void SetL24Spell()
	{
		Success(3.5f, true);
		// Rewind pauses the loop at its start. The steps below then pose the head and cupboard
		// directly, setting y to 40 instead of tweening it.
		m_Tweener.Rewind();
		CoroutineManager.Instance.DelayStart(1f, delegate
		{
			m_Monitor.SetActive(true);
		});
		CoroutineManager.Instance.DelayStart(1.5f, delegate
		{
			m_CupboardOpen.enabled = true;
			m_HeadTrans.anchoredPosition = new Vector2(m_HeadTrans.anchoredPosition.x, 40f);
			SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
		});
		CoroutineManager.Instance.DelayStart(2f, delegate
		{
			m_HeadTrans.GetComponent<Image>().enabled = false;
			m_Head2.enabled = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
		});
		CoroutineManager.Instance.DelayStart(2.5f, delegate
		{
			SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
			m_CupboardOpen.enabled = m_Head2.enabled = false;
			m_Faces[0].enabled = m_Faces[1].enabled = false;
			m_Faces[2].enabled = true;
			m_LegAnim.Stop();
			m_PenTrans.DOKill();
		});
	}
}
