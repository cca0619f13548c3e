using UnityEngine;

/// <summary>
/// Handed to pinch and pull subscribers: how far the fingers moved this frame, their midpoint and
/// each finger's position.
/// </summary>
public class GestureZoom
{
    public GestureZoom(float amount, Vector2 center, Vector2 finger1, Vector2 finger2)
    {
        this.amount = amount;
        this.center = center;
        this.finger1 = finger1;
        this.finger2 = finger2;
    }

    public float amount { get; private set; }
    public Vector2 center { get; private set; }
    public Vector2 finger1 { get; private set; }
    public Vector2 finger2 { get; private set; }
}
