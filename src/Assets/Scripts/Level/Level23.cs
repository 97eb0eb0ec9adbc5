/*
 * Runs a looping scene in which the right hand keeps showing a fire sprite, and lets the player
 * win or lose by using bag items on a box and on the man. OnEnable builds one endless DOTween
 * sequence in m_Tweener, and the click handlers and OnDisable stop or rewind it. The box handler
 * only turns on m_Anternna[0]. The sequence checks that image on each cycle, so the win happens on
 * the next flick of the hand, not on the click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Level23 : LevelBase
{
	/// <summary>
	/// Endless loop built in OnEnable. It is killed on a win or on disable, and rewound and paused
	/// when the man is given an item.
	/// </summary>
	private Sequence m_Tweener;
	public Image[] m_Faces;
	public Image[] m_RightHands;
	public Image m_BoxTriggers;
	public Image[] m_Anternna;
	public Image m_Smoke;
	public Sprite[] m_FireSprites;
	public PlayFrameBySprites m_LeftHandAnim;
	public GameObject[] m_Monitors;


	private void OnEnable()
	{
		// Timing per cycle: the hands swap at 1.5 s and the check runs at 1.65 s. The flame grows
		// until 1.8 s, holds until 2.1 s and shrinks until 2.25 s. Then the face and hand swap,
		// the left hand animates for 3 s, and the loop restarts at 5.25 s.
		m_Tweener = DOTween.Sequence()
		.AppendInterval(1.5f)
		.AppendCallback(delegate
		{
			m_RightHands[0].enabled = false;
			m_RightHands[1].enabled = true;
		})
		.AppendInterval(0.15f)
		.AppendCallback(delegate
		{
			// With the antenna fitted on the box (see L23BoxClick), this flick becomes the win.
			// Otherwise a random ordinary flame is shown.
			if (m_Anternna[0].enabled)
			{
				Success(3f, true);
				m_RightHands[2].sprite = m_FireSprites[4];
				// Killing the sequence drops its remaining steps, so the flame's grow and shrink
				// are redone below as separate tweens. It grows over 0.15 s, then shrinks from 0.3
				// s to 0.45 s, which is when the face swap runs.
				m_Tweener.Kill();
				m_RightHands[2].SetNativeSize();
				m_RightHands[2].rectTransform.DOScale(Vector3.one, 0.15f);
				m_RightHands[2].rectTransform.DOScale(Vector3.zero, 0.15f).SetDelay(0.3f);
				CoroutineManager.Instance.DelayStart(0.45f, delegate
				{
					m_Faces[0].gameObject.SetActive(false);
					m_Faces[4].enabled = true;
				});
				CoroutineManager.Instance.DelayStart(1f, delegate
				{
					m_Monitors[1].SetActive(true);
				});
				SoundManager.Instance.PlayEffect(SoundName.effect_burn);
			}
			else
			{
				SoundManager.Instance.PlayEffect(SoundName.effect_fire);
				// The int overload of Random.Range excludes its upper bound, so only sprites 0–3
				// appear here. Index 4 is kept for the win.
				m_RightHands[2].sprite = m_FireSprites[Random.Range(0, 4)];
			}
		})
		.Append(m_RightHands[2].rectTransform.DOScale(Vector3.one, 0.15f))
		.AppendInterval(0.3f)
		.Append(m_RightHands[2].rectTransform.DOScale(Vector3.zero, 0.15f))
		.AppendCallback(delegate
		{
			m_Faces[0].enabled = m_RightHands[1].enabled = false;
			m_Faces[1].enabled = m_RightHands[0].enabled = true;
			m_LeftHandAnim.Play();
		})
		.AppendInterval(3f)
		.AppendCallback(delegate
		{
			m_Faces[0].enabled = true;
			m_Faces[1].enabled = false;
			m_LeftHandAnim.Stop();
		}).SetLoops(-1, LoopType.Restart);
	}

	private void OnDisable()
	{
		m_Tweener.Kill();
	}

	public void L23BoxClick()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		// Alpha 1 means the box is in the scene, and clear means it has been taken into the bag.
		// Clicks toggle between the two states, and the antenna can only be fitted while the box
		// is shown.
		if (m_BoxTriggers.color.a == 1)
		{
			if (bag.IsSelect("L23Antenna"))
			{
				bag.UseItem();
				// Stops further box clicks once the antenna is fitted, so the box can no longer be
				// taken back.
				m_BoxTriggers.raycastTarget = false;
				m_Anternna[0].enabled = true;
			}
			else
			{
				bag.GetItem(GameDataManager.GetBagInfo("L23Box"));
				m_BoxTriggers.color = Color.clear;
			}
		}
		else
		{
			if (bag.IsSelect("L23Box"))
			{
				bag.UseItem();
				m_BoxTriggers.color = Color.white;
			}
		}
	}

	public void ManClick()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		if (bag.IsSelect("L23Antenna"))
		{
			Failed(6.5f, true);
			bag.UseItem();
			// Rewind returns the loop to its start and pauses it, so it stops overriding the hands
			// and faces set by the delayed steps below.
			m_Tweener.Rewind();
			m_Anternna[1].enabled = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_baby);
			CoroutineManager.Instance.DelayStart(3.5f, delegate
			{
				m_LeftHandAnim.Stop();
				m_RightHands[1].enabled = m_Faces[0].enabled = false;
				m_RightHands[0].enabled = m_Faces[2].enabled = true;
				SoundManager.Instance.PlayEffect(SoundName.effect_fire);
			});
			CoroutineManager.Instance.DelayStart(4.5f, delegate
			{
				m_Monitors[0].SetActive(true);
			});
		}
		else if (bag.IsSelect("L23Extinguisher"))
		{
			Failed(3f, true);
			bag.UseItem();
			m_Tweener.Rewind();
			SoundManager.Instance.PlayEffect(SoundName.effect_extinguisher);
			m_Smoke.rectTransform.DOScale(Vector3.one, 0.25f);
			CoroutineManager.Instance.DelayStart(0.75f, delegate
			{
				m_Smoke.DOFade(0, 0.5f);
				m_LeftHandAnim.Stop();
				m_RightHands[1].enabled = false;
				m_RightHands[0].enabled = m_Faces[0].enabled = m_Faces[3].enabled = true;
				m_Monitors[0].SetActive(true);
			});
			CoroutineManager.Instance.DelayStart(2f, delegate
			{
				m_Monitors[0].SetActive(true);
			});
		}
	}
}
