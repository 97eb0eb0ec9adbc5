/*
 * Click operation that plays its Animation after the shared Execute effects. With m_CanReverse,
 * clicks alternate direction, starting forward, and send the current level the operation name plus
 * Reverse or Positive. Without it, each click sends Positive and plays the clip.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class OperationAnim : OperationClick
{
    public Animation m_Anim;
    public bool m_CanReverse;
    bool m_IsReverse = false;

    protected override void Execute()
    {
        base.Execute();

        if (m_CanReverse)
        {
            if (m_IsReverse)
            {
                // A stopped clip is first moved to its end, so speed -1 plays it backwards from
                // there; a clip that is still playing reverses from where it is.
                if (!m_Anim.isPlaying)
                    m_Anim[m_Anim.clip.name].normalizedTime = 1;
                m_Anim[m_Anim.clip.name].speed = -1;
                LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Reverse", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                m_Anim[m_Anim.clip.name].speed = 1;
                LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Positive", SendMessageOptions.DontRequireReceiver);
            }
            m_IsReverse = !m_IsReverse;
        }
        else
            LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Positive", SendMessageOptions.DontRequireReceiver);

        m_Anim.Play();
    }
}
