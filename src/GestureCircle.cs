using UnityEngine;

/// <summary>
/// Handed to circle subscribers: the circle's centre and radius.
/// </summary>
public class GestureCircle
{
    public GestureCircle(Vector2 center, float radius)
    {
        this.center = center;
        this.radius = radius;
    }

    public Vector2 center { get; private set; }
    public float radius { get; private set; }
}
