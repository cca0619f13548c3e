using UnityEngine;

/// <summary>
/// Handed to zig-zag subscribers: the normalized start-to-end direction and its straight length.
/// </summary>
public class GestureZigZag
{
    public GestureZigZag(Vector2 direction, float distance)
    {
        this.direction = direction;
        this.distance = distance;
    }

    public Vector2 direction { get; private set; }
    public float distance { get; private set; }
}
