/*
 * Options for how frame playback repeats and what its object does when playback ends.
 */
using UnityEngine;

public enum PlayFrameType
{
    Loop,
    PingPong
}

public enum PlayFrameEndType
{
    None,
    Disable,
    Destroy
}
