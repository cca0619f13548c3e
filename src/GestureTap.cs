using UnityEngine;

/// <summary>
/// Handed to tap and hold subscribers: the touch-down point and how long the finger has been down.
/// </summary>
public class GestureTap
{
    public GestureTap(Vector2 position, float time)
    {
        this.position = position;
        this.time = time;
    }

    public Vector2 position { get; private set; }
    public float time { get; private set; }
}
