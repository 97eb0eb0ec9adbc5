/*
 * Hosts keyed and one-shot coroutines on a component added to the GameManager's object on first
 * access. Each key tracks at most one routine, and starting a new one under a key stops the old
 * one. The DelayStart methods run an action after one frame, after scaled seconds or after real
 * seconds, and are not tracked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;

    private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }
    public void AddCoroutine(string Key, IEnumerator Coroutine)
    {
        // Stops and forgets any routine already under this key, so the Add below cannot hit a
        // duplicate key.
        RemoveCoroutine(Key);

        Coroutine routine = StartCoroutine(Coroutine);
        m_Coroutines.Add(Key, routine);
    }
    public void RemoveCoroutine(string Key)
    {
        Coroutine coroutine;
        if (m_Coroutines.TryGetValue(Key, out coroutine))
        {
            StopCoroutine(coroutine);
            m_Coroutines.Remove(Key);
        }
    }
    public void DelayStart(System.Action Action)
    {
        StartCoroutine(Delay(Action));
    }
    public void DelayStart(float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }
    public void DelayStartRealTime(float Time, System.Action Action)
    {
        StartCoroutine(DelayRealTime(Time, Action));
    }
    IEnumerator Delay(System.Action Action)
    {
        yield return null;
        Action();
    }
    IEnumerator Delay(float Time, System.Action Action)
    {
        // Uses scaled time, so it stalls while Time.timeScale is 0; DelayRealTime does not.
        yield return new WaitForSeconds(Time);
        Action();
    }
    IEnumerator DelayRealTime(float Time, System.Action Action)
    {
        yield return new WaitForSecondsRealtime(Time);
        Action();
    }
}
