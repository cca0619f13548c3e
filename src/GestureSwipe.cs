using UnityEngine;

/// <summary>
/// Handed to swipe subscribers: where the stroke began and ended, its sampled positions, its
/// normalized direction and its summed path length.
/// </summary>
public class GestureSwipe
{
    public GestureSwipe(Vector2 startPosition, Vector2 endPosition, Vector2[] positions, Vector2 direction, float distance)
    {
        this.startPosition = startPosition;
        this.endPosition = endPosition;
        this.positions = positions;
        this.direction = direction;
        this.distance = distance;
    }

    public Vector2 startPosition { get; private set; }
    public Vector2 endPosition { get; private set; }
    public Vector2[] positions { get; private set; }
    public Vector2 direction { get; private set; }
    public float distance { get; private set; }
}
