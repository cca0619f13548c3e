using UnityEngine;

/// <summary>
/// Handed to two-finger pan subscribers: the mean finger speed, the mean touch-down point, the
/// current midpoint and the mean finger velocity.
/// </summary>
public class GesturePan
{
    public GesturePan(float speed, Vector2 startPosition, Vector2 position, Vector2 velocity)
    {
        this.speed = speed;
        this.startPosition = startPosition;
        this.position = position;
        this.velocity = velocity;
    }

    public float speed { get; private set; }
    public Vector2 startPosition { get; private set; }
    public Vector2 position { get; private set; }
    public Vector2 velocity { get; private set; }
}
