/*
 * Holds global static values shared across scripts: a result-title timing value and a link string.
 */
using UnityEngine;

public class AppConst : MonoBehaviour
{
    /// <summary>
    /// Not readonly, so any code can reassign it at runtime.
    /// </summary>
    public static float ResultTitleTime = 2.0f;
    public static readonly string MoreGameUrl = "https://moregames.example/developer";
}
