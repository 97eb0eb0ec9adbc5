/*
 * Plays the named sound effect through the shared sound manager whenever this UI element is
 * clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayEffect : MonoBehaviour, IPointerClickHandler
{
    public string m_EffectName;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.Instance.PlayEffect(m_EffectName);
    }
}
