using UnityEngine;

public enum PlayFrameType
{
    Forward,
    PingPong
}

public enum PlayFrameEndType
{
    None,
    Disable,
    Destroy
}
