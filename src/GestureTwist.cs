using UnityEngine;

/// <summary>
/// Handed to twist subscribers: the fingers' midpoint, how far they moved this frame, the turning
/// direction and each finger's position.
/// </summary>
public class GestureTwist
{
    public GestureTwist(Vector2 center, float amount, bool clockwise, Vector2 finger1, Vector2 finger2)
    {
        this.center = center;
        this.amount = amount;
        this.clockwise = clockwise;
        this.finger1 = finger1;
        this.finger2 = finger2;
    }

    public Vector2 center { get; private set; }
    public float amount { get; private set; }
    public bool clockwise { get; private set; }
    public Vector2 finger1 { get; private set; }
    public Vector2 finger2 { get; private set; }
}
