/*
 * Runs a puzzle with two figures, plus a blackboard, a mirror and a plate. The figure behind
 * m_Bodys[0] is reached through ManClick and the one behind m_Bodys[1] through MonitorClick. The
 * only win is giving both the flower and the cloth to the monitor figure, in either order. Every
 * item used on the man, the bat or apple on the monitor figure, the bat on the plate, and any
 * mirror click call Failed. Seeds on the plate grow an apple or a flower that then becomes
 * clickable. A separate endless sequence flashes a random sign until the win hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Level25 : LevelBase
{
	private Sequence m_Tweener;
	/// <summary>
	/// Counts blackboard clicks. The third click disables further clicks, so the count normally
	/// stops at 3.
	/// </summary>
	private int m_BlackBoardClickCount = 0;
	public Image[] m_Mirrows;
	public Image[] m_Plates;
	public Image[] m_BlackBoards;
	public Image[] m_Shocked;
	public Image[] m_Apples;
	public Image[] m_Flowers;
	public Image[] m_WearFlowers;
	public Image[] m_WearCloths;
	public Image[] m_Sleep;
	public Image[] m_Crys;
	public Image m_Sign;
	public Image m_Shy;
	public Image m_Sick;
	public Image m_SnowWhite;
	public Sprite[] m_SignSprites;
	public PlayFrameBySprites m_HandAnim;
	public GameObject[] m_Bodys;

	private void OnEnable()
	{
		// Each cycle picks sprite 0, 1 or 2, since the int Random.Range excludes 3. It fades the
		// sign in over 1 s and back out over 1 s, then repeats with a fresh pick.
		m_Tweener = DOTween.Sequence()
		.AppendCallback(delegate
		{
			m_Sign.sprite = m_SignSprites[Random.Range(0, 3)];
		})
		.Append(m_Sign.DOFade(1, 1f).SetLoops(2, LoopType.Yoyo))
		.SetLoops(-1, LoopType.Restart);
	}

	private void OnDisable()
	{
		m_Tweener.Kill();
	}

	public void BlackboardClick()
	{
		m_BlackBoardClickCount++;
		m_BlackBoards[0].rectTransform.DOShakeRotation(1f, new Vector3(0f, 0f, 10f));
		SoundManager.Instance.PlayEffect(SoundName.effect_spring);
		MyUtility.Shake();
		// On the third click, raycasts on the first board are turned off and the second board
		// drops to y 187 with a bounce.
		if (m_BlackBoardClickCount >= 3)
		{
			m_BlackBoards[0].raycastTarget = false;
			m_BlackBoards[1].rectTransform.DOAnchorPosY(187f, 0.5f).SetEase(Ease.OutBounce);
		}
	}

	public void MirrowClick()
	{
		// A mirror click always fails: it shows the broken mirror and hides both figures behind
		// their shocked images.
		Failed(2f);
		m_Mirrows[0].enabled = false;
		m_Mirrows[1].enabled = true;
		m_Bodys[0].SetActive(false);
		m_Bodys[1].SetActive(false);
		m_Shocked[0].enabled = m_Shocked[1].enabled = true;
		SoundManager.Instance.PlayEffect(SoundName.effect_broken);
		SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare);
		SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
		MyUtility.Shake();
	}

	public void PlateClick()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		if (bag.IsSelect("L25BaseballBat"))
		{
			bag.UseItem();
			Failed(2f);
			m_Plates[0].enabled = false;
			m_Plates[1].enabled = true;
			m_Bodys[0].SetActive(false);
			m_Bodys[1].SetActive(false);
			m_Shocked[0].enabled = m_Shocked[1].enabled = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_broken);
			SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare);
			SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
			MyUtility.Shake();
		}
		else if (bag.IsSelect("L25Seed1"))
		{
			bag.UseItem();
			// The grown apple only becomes clickable once its 0.25 s scale-up finishes. The flower
			// branch below works the same way.
			m_Apples[1].rectTransform.DOScale(Vector3.one, 0.25f).OnComplete(delegate
			{
				m_Apples[0].raycastTarget = true;
			});
		}
		else if (bag.IsSelect("L25Seed2"))
		{
			bag.UseItem();
			m_Flowers[1].rectTransform.DOScale(Vector3.one, 0.25f).OnComplete(delegate
			{
				m_Flowers[0].raycastTarget = true;
			});
		}
	}

	public void ManClick()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		if (bag.IsSelect("L25BaseballBat"))
		{
			Failed(2f);
			bag.UseItem();
			m_Bodys[0].SetActive(false);
			m_Shocked[0].enabled = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
			MyUtility.Shake();
		}
		else if (bag.IsSelect("L25Flower"))
		{
			Failed(2f);
			bag.UseItem();
			// The man receives the item, but the reaction shown is on the other side: after 0.5 s,
			// m_Bodys[1] is hidden and m_Sick is shown.
			m_WearFlowers[0].enabled = true;
			CoroutineManager.Instance.DelayStart(0.5f, delegate
			{
				SoundManager.Instance.PlayEffect(SoundName.effect_wu);
				m_Sick.enabled = true;
				m_Bodys[1].SetActive(false);
			});
		}
		else if (bag.IsSelect("L25Cloth"))
		{
			Failed(2f);
			bag.UseItem();
			m_WearCloths[0].enabled = true;
			CoroutineManager.Instance.DelayStart(0.5f, delegate
			{
				SoundManager.Instance.PlayEffect(SoundName.effect_wu);
				m_Sick.enabled = true;
				m_Bodys[1].SetActive(false);
			});
		}
		else if (bag.IsSelect("L25Apple"))
		{
			Failed(2f);
			bag.UseItem();
			// The apple stops the hand animation at once, and the crying image for the other
			// figure appears 0.5 s later.
			m_Sleep[0].enabled = true;
			m_HandAnim.Stop();
			CoroutineManager.Instance.DelayStart(0.5f, delegate
			{
				SoundManager.Instance.PlayEffect(SoundName.effect_monitorCry);
				m_Bodys[1].SetActive(false);
				m_Crys[1].enabled = true;
			});
		}
	}

	public void MonitorClick()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		if (bag.IsSelect("L25BaseballBat"))
		{
			Failed(2f);
			bag.UseItem();
			m_Bodys[1].SetActive(false);
			m_Shocked[1].enabled = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_monitorScare);
			MyUtility.Shake();
		}
		else if (bag.IsSelect("L25Flower"))
		{
			bag.UseItem();
			m_WearFlowers[1].enabled = true;
			// Win check: the flower and the cloth each enable their own image and test the
			// other's. Success fires on whichever arrives second, and a single item leaves the
			// level open.
			if (m_WearCloths[1].enabled)
			{
				Success(3f);
				// Hiding the sign leaves m_Tweener running on an invisible image until OnDisable
				// kills it.
				m_Sign.enabled = false;
				m_SnowWhite.DOFade(1, 1f).OnComplete(delegate
				{
					m_Shy.enabled = true;
					m_HandAnim.Stop();
				});
			}
		}
		else if (bag.IsSelect("L25Cloth"))
		{
			bag.UseItem();
			m_WearCloths[1].enabled = true;
			if (m_WearFlowers[1].enabled)
			{
				Success(3f);
				m_Sign.enabled = false;
				m_SnowWhite.DOFade(1, 1f).OnComplete(delegate
				{
					m_Shy.enabled = true;
					m_HandAnim.Stop();
				});
			}
		}
		else if (bag.IsSelect("L25Apple"))
		{
			bag.UseItem();
			Failed(2f);
			m_Bodys[1].SetActive(false);
			m_Sleep[1].enabled = true;
			CoroutineManager.Instance.DelayStart(0.5f, delegate
			{
				m_Crys[0].enabled = true;
				m_HandAnim.Stop();
				SoundManager.Instance.PlayEffect(SoundName.effect_fire);
			});
		}
	}
}
