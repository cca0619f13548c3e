/*
 * Checks Gesture's events by replaying scripted touches. Each test subscribes a collecting
 * handler, plays frames through Frame, the only path by which touches reach Gesture, and
 * unsubscribes before asserting, so a failed assert leaves no static handler to fire in later
 * tests. Stroke and TwoFingers build phases and deltas for one- and two-finger scripts with frames
 * step seconds apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Gesture is a singleton with static subscribers: no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives Gesture as the engine does: each frame sets Time.time and Input.touches, then calls Update.
/// Each test stops what it subscribed and ends every touch that it began.
/// </summary>
public class GestureTests
{
    /// <summary>
    /// Frames are step seconds apart, so a three-point stroke lasts 2 * step = 0.1 s.
    /// </summary>
    private const float step = 0.05f;

    private static void Frame(float time, params Touch[] frameTouches)
    {
        Time.time = time;
        Input.touches = frameTouches;
        Gesture.Instance.Update();
    }

    private static Touch Finger(int fingerId, TouchPhase phase, Vector2 position, Vector2 delta)
    {
        return new Touch { fingerId = fingerId, phase = phase, position = position, deltaPosition = delta };
    }

    /// <summary>
    /// One finger, one frame a point: down on the first, moved or held through the rest, up on the last.
    /// </summary>
    private static void Stroke(params Vector2[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            Vector2 delta = i == 0 ? Vector2.zero : points[i] - points[i - 1];
            // The last point is Ended even if it moved and keeps that move as delta, unlike
            // TwoFingers; e.g. (100, 100), (110, 100), (120, 100) gives zero, then (10, 0), then
            // (10, 0).
            TouchPhase phase = i == 0 ? TouchPhase.Began
                : i == points.Length - 1 ? TouchPhase.Ended
                : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
            Frame(i * step, Finger(0, phase, points[i], delta));
        }
    }

    /// <summary>
    /// Two fingers down on a and b, both moved once, then both up.
    /// </summary>
    private static void TwoFingers(Vector2 a, Vector2 b, Vector2 moveA, Vector2 moveB)
    {
        Frame(0, Finger(0, TouchPhase.Began, a, Vector2.zero), Finger(1, TouchPhase.Began, b, Vector2.zero));
        // This is the only frame with nonzero deltas, so each two-finger test expects a single
        // event; the Ended frame repeats these positions with zero deltas.
        Frame(step, Finger(0, TouchPhase.Moved, a + moveA, moveA), Finger(1, TouchPhase.Moved, b + moveB, moveB));
        Frame(2 * step, Finger(0, TouchPhase.Ended, a + moveA, Vector2.zero), Finger(1, TouchPhase.Ended, b + moveB, Vector2.zero));
    }

    private static Vector2 V(float x, float y)
    {
        return new Vector2(x, y);
    }

    [Fact]
    public void TapReportsTouchDownPointAndDuration()
    {
        var taps = new List<GestureTap>();
        Gesture.OnTap(taps.Add);
        Stroke(V(100, 100), V(100, 100), V(100, 100));
        // A method group on the same list makes an equal delegate, so this removes the handler
        // subscribed above.
        Gesture.StopTap(taps.Add);

        GestureTap tap = Assert.Single(taps);
        Assert.Equal(V(100, 100), tap.position);
        // Three frames at 0, 0.05 and 0.1: the tap reports the 0.1 s the finger was down.
        Assert.Equal(2 * step, tap.time, 0.001f);
    }

    [Fact]
    public void HoldFiresOnceTheFingerHasRestedLongerThanATenthOfASecond()
    {
        var holds = new List<GestureTap>();
        Gesture.WhileTapping(holds.Add);
        Stroke(V(100, 100), V(100, 100), V(100, 100), V(100, 100), V(100, 100));
        Gesture.StopTapping(holds.Add);

        GestureTap hold = Assert.Single(holds);
        // Frames run from 0 to 0.2 s; the single hold carries 0.15 s, the first frame past 0.1 s,
        // and later frames report no more.
        Assert.Equal(3 * step, hold.time, 0.001f);
    }

    /// <summary>
    /// Pairs each direction with its own subscribe and stop call, so one theory can listen to all
    /// eight and check exactly which fired.
    /// </summary>
    private static readonly (string name, Action<Gesture.GestureIDelegate<GestureSwipe>> on, Action<Gesture.GestureIDelegate<GestureSwipe>> stop)[] directions =
    {
        ("Left", Gesture.OnSwipeLeft, Gesture.StopSwipeLeft),
        ("Right", Gesture.OnSwipeRight, Gesture.StopSwipeRight),
        ("Up", Gesture.OnSwipeUp, Gesture.StopSwipeUp),
        ("Down", Gesture.OnSwipeDown, Gesture.StopSwipeDown),
        ("RightUp", Gesture.OnSwipeDiagonalRightUp, Gesture.StopSwipeDiagonalRightUp),
        ("RightDown", Gesture.OnSwipeDiagonalRightDown, Gesture.StopSwipeDiagonalRightDown),
        ("LeftUp", Gesture.OnSwipeDiagonalLeftUp, Gesture.StopSwipeDiagonalLeftUp),
        ("LeftDown", Gesture.OnSwipeDiagonalLeftDown, Gesture.StopSwipeDiagonalLeftDown),
    };

    [Theory]
    [InlineData(-100, 0, "Left")]
    [InlineData(100, 0, "Right")]
    [InlineData(0, 100, "Up")]
    [InlineData(0, -100, "Down")]
    [InlineData(100, 100, "RightUp")]
    [InlineData(100, -100, "RightDown")]
    [InlineData(-100, 100, "LeftUp")]
    [InlineData(-100, -100, "LeftDown")]
    [InlineData(100, 31.5f, null)] // 17.5 degrees: in the gap between right and right-up
    public void SwipeFiresTheGenericEventAndItsDirection(float dx, float dy, string expected)
    {
        var swipes = new List<GestureSwipe>();
        var fired = new List<string>();
        var handlers = new List<Gesture.GestureIDelegate<GestureSwipe>>();
        Gesture.OnSwipe(swipes.Add);
        foreach (var direction in directions)
        {
            // Each handler captures its own loop variable and is kept so that the same instance
            // reaches stop below; a new lambda would not compare equal.
            Gesture.GestureIDelegate<GestureSwipe> handler = s => fired.Add(direction.name);
            handlers.Add(handler);
            direction.on(handler);
        }

        Vector2 s0 = V(400, 300);
        Vector2 d = V(dx, dy);
        // Five evenly spaced points on a straight line, so the summed path equals d's length; e.g.
        // d = (100, 0) gives x 400 to 500 in steps of 25.
        Stroke(s0, s0 + d / 4, s0 + d / 2, s0 + d - d / 4, s0 + d);

        Gesture.StopSwipe(swipes.Add);
        for (int i = 0; i < directions.Length; i++)
            directions[i].stop(handlers[i]);

        GestureSwipe swipe = Assert.Single(swipes);
        Assert.Equal(s0 + d, swipe.endPosition);
        Assert.Equal(d.magnitude, swipe.distance, 0.01f);
        // Exactly one direction fires, once; for the 17.5 degree case none does, though the
        // generic swipe still fires.
        Assert.Equal(expected == null ? new string[0] : new[] { expected }, fired);
    }

    [Fact]
    public void CircleReportsCentreAndRadius()
    {
        var circles = new List<GestureCircle>();
        Gesture.OnCircle(circles.Add);
        var points = new Vector2[21];
        // Twenty-one points 18 degrees apart on a radius-100 circle around (400, 300); the last,
        // at 360 degrees, lands back on the first.
        for (int i = 0; i <= 20; i++)
        {
            double a = i * Math.PI / 10;
            points[i] = V(400 + 100 * (float)Math.Cos(a), 300 + 100 * (float)Math.Sin(a));
        }
        Stroke(points);
        Gesture.StopCircle(circles.Add);

        GestureCircle circle = Assert.Single(circles);
        // Comparing text rounds to two decimals, so float error such as 399.998 still reads 400.
        Assert.Equal("(400, 300)", circle.center.ToString());
        Assert.Equal(100, circle.radius, 0.5f);
    }

    [Fact]
    public void ZigZagReportsTravelDirection()
    {
        var zigZags = new List<GestureZigZag>();
        Gesture.OnZigZag(zigZags.Add);
        // Six 40-pixel hops alternating between y 300 and 340 from x 100 to 340: the span is 240
        // pixels to the right, though the path is about 339.
        Stroke(V(100, 300), V(140, 340), V(180, 300), V(220, 340), V(260, 300), V(300, 340), V(340, 300));
        Gesture.StopZigZag(zigZags.Add);

        GestureZigZag zigZag = Assert.Single(zigZags);
        Assert.Equal(V(1, 0), zigZag.direction);
        Assert.Equal(240, zigZag.distance, 0.01f);
    }

    [Fact]
    public void PanFiresWhenBothFingersMoveAlike()
    {
        var pans = new List<GesturePan>();
        Gesture.WhilePanning(pans.Add);
        // Both fingers move (10, 0): the midpoint goes from (400, 300) to (410, 300) and the mean
        // speed is 10.
        TwoFingers(V(300, 300), V(500, 300), V(10, 0), V(10, 0));
        Gesture.StopPanning(pans.Add);

        GesturePan pan = Assert.Single(pans);
        Assert.Equal(10, pan.speed);
        Assert.Equal(V(400, 300), pan.startPosition);
        Assert.Equal(V(410, 300), pan.position);
    }

    [Fact]
    public void PinchFiresWhenTheFingersClose()
    {
        var pinches = new List<GestureZoom>();
        Gesture.WhilePinching(pinches.Add);
        // The gap shrinks from 200 to 180 pixels, giving amount 20; finger1 is finger 0 after its
        // move.
        TwoFingers(V(300, 300), V(500, 300), V(10, 0), V(-10, 0));
        Gesture.StopPinching(pinches.Add);

        GestureZoom pinch = Assert.Single(pinches);
        Assert.Equal(20, pinch.amount);
        Assert.Equal(V(310, 300), pinch.finger1);
    }

    [Fact]
    public void PullFiresWhenTheFingersSpread()
    {
        var pulls = new List<GestureZoom>();
        Gesture.WhilePulling(pulls.Add);
        // The gap grows from 200 to 220 pixels while the midpoint stays at (400, 300).
        TwoFingers(V(300, 300), V(500, 300), V(-10, 0), V(10, 0));
        Gesture.StopPulling(pulls.Add);

        GestureZoom pull = Assert.Single(pulls);
        Assert.Equal(20, pull.amount);
        Assert.Equal(V(400, 300), pull.center);
    }

    [Theory]
    [InlineData(10, true)]
    [InlineData(-10, false)]
    public void TwistTakesItsDirectionFromTheUpperFinger(float upperMove, bool clockwise)
    {
        var twists = new List<GestureTwist>();
        Gesture.WhileTwisting(twists.Add);
        // Finger 0 starts above finger 1, with y growing upward as in the swipe cases; moving it
        // right and the lower finger left counts as clockwise, and both cases give amount 20.
        TwoFingers(V(400, 400), V(400, 200), V(upperMove, 0), V(-upperMove, 0));
        Gesture.StopTwisting(twists.Add);

        GestureTwist twist = Assert.Single(twists);
        Assert.Equal(clockwise, twist.clockwise);
        Assert.Equal(20, twist.amount);
    }

    [Fact]
    public void StopEndsDeliveryToThatSubscriberOnly()
    {
        int stopped = 0;
        int kept = 0;
        Gesture.GestureDelegate stop = () => stopped++;
        Gesture.GestureDelegate keep = () => kept++;
        Gesture.OnTap(stop);
        Gesture.OnTap(keep);
        Gesture.StopTap(stop);
        Stroke(V(100, 100), V(100, 100), V(100, 100));
        Gesture.StopTap(keep);

        Assert.Equal(0, stopped);
        Assert.Equal(1, kept);
    }

    [Theory]
    [InlineData(100, 100, 110, 100, 120, 100)] // 20 pixels: too long for a tap, too short for a swipe
    [InlineData(400, 300, 450, 350, 500, 300)] // crooked: the path is 41% longer than its span
    public void StrokeIsNeitherTapNorSwipe(float x0, float y0, float x1, float y1, float x2, float y2)
    {
        int fired = 0;
        Gesture.GestureDelegate count = () => fired++;
        Gesture.OnTap(count);
        Gesture.OnSwipe(count);
        // One counter listens to both events, so any tap or swipe from the stroke fails the test.
        Stroke(V(x0, y0), V(x1, y1), V(x2, y2));
        Gesture.StopTap(count);
        Gesture.StopSwipe(count);

        Assert.Equal(0, fired);
    }

    [Fact]
    public void SecondFingerKeepsSingleFingerGesturesFromFiring()
    {
        int taps = 0;
        Gesture.GestureDelegate count = () => taps++;
        Gesture.OnTap(count);
        Frame(0, Finger(0, TouchPhase.Began, V(100, 100), Vector2.zero));
        // Finger 0 alone would make the same three-frame tap as the tap test, but finger 1 lands
        // while it rests.
        Frame(step, Finger(0, TouchPhase.Stationary, V(100, 100), Vector2.zero), Finger(1, TouchPhase.Began, V(300, 100), Vector2.zero));
        Frame(2 * step, Finger(0, TouchPhase.Ended, V(100, 100), Vector2.zero), Finger(1, TouchPhase.Ended, V(300, 100), Vector2.zero));
        Gesture.StopTap(count);

        Assert.Equal(0, taps);
    }
}
