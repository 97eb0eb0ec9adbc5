/*
 * Defines a void callback type that takes one UnityEngine Object.
 */
using UnityEngine;

/// <summary>
/// Object here means UnityEngine.Object because of the using directive, not System.Object.
/// </summary>
public delegate void LoadFinishCallBack(Object Asset);
