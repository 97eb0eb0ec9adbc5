/*
 * Plays the closing screen. Once the base class's m_PointerTweener completes, a dark mask fades
 * in, two end titles type out, and everything fades away to leave the share button and background
 * usable. Pass reports success through the result window, and Btn_Share captures and shares a
 * screenshot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Level26 : LevelBase
{
	public Image m_Share;
	public Image m_CGBG;
	public Image[] m_DarkMask;
	public Text[] m_Texts;
	public PlayFrameBySprites[] m_HandAnim;

	private void Start()
	{
		WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
		WindowManager.Instance.CloseWindow(WindowName.Window_Common);
		// OnComplete replaces any callback already set on this tween. Timing after it fires: mask
		// in 0–3 s, first title typed 3–6 s, second title 7–10 s, then mask and texts fade out
		// 10–13 s, after which the mask stops blocking clicks.
		m_PointerTweener.OnComplete(delegate()
		{
			m_DarkMask[1].DOFade(1, 3f).OnComplete(delegate()
			{
				m_Share.enabled = m_CGBG.enabled = m_DarkMask[0].enabled = true;
			});
			m_Texts[0].DOText(LanguageManager.Instance.GetString(LanguageID.EndTitle1), 3f).SetDelay(3f);
			m_Texts[0].rectTransform.DOAnchorPosY(200f, 0.5f);
			m_Texts[1].DOText(LanguageManager.Instance.GetString(LanguageID.EndTitle2), 3f).SetDelay(7f);
			m_DarkMask[1].DOFade(0, 3f).SetDelay(10f).OnComplete(delegate()
			{
				m_DarkMask[1].raycastTarget = false;
			});
			m_Texts[0].DOFade(0, 3f).SetDelay(10f);
			m_Texts[1].DOFade(0, 3f).SetDelay(10f);
		});
	}

	public void Pass()
	{
		UIRoot.Instance.m_LoadingBg.raycastTarget = true;
		WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success();
	}

	public void Btn_Share()
	{
		SoundManager.Instance.PlayEffect(SoundName.ui_notice);
		// Hiding the button before capturing, on a later call, keeps it out of the shot. The 0.1 s
		// wait gives Unity's end-of-frame capture time to write the file before sharing.
		m_Share.enabled = false;
		CoroutineManager.Instance.DelayStart(delegate()
		{
			ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
			CoroutineManager.Instance.DelayStart(0.1f, delegate()
			{
				MyUtility.Share();
			});
		});
	}
}
