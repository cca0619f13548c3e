/*
 * Replays a text recording of touches through Gesture and prints each gesture it reports. Main
 * subscribes a printing handler to each event, then gathers consecutive lines with equal times
 * into one frame, which plays when a new time arrives or input ends. It returns 0 after all input,
 * or 1 at the first malformed line, leaving any pending frame unplayed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part: reads touch frames from standard input, one touch a line as
/// "time fingerId phase x y", hands each frame to Gesture and prints every gesture it reports.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // Makes float parsing here and float printing in Print use a dot for decimals whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Gesture.OnTap(g => Print("OnTap", g));
        Gesture.WhileTapping(g => Print("WhileTapping", g));
        Gesture.OnSwipe(g => Print("OnSwipe", g));
        Gesture.OnSwipeLeft(g => Print("OnSwipeLeft", g));
        Gesture.OnSwipeRight(g => Print("OnSwipeRight", g));
        Gesture.OnSwipeUp(g => Print("OnSwipeUp", g));
        Gesture.OnSwipeDown(g => Print("OnSwipeDown", g));
        Gesture.OnSwipeDiagonalRightUp(g => Print("OnSwipeDiagonalRightUp", g));
        Gesture.OnSwipeDiagonalRightDown(g => Print("OnSwipeDiagonalRightDown", g));
        Gesture.OnSwipeDiagonalLeftUp(g => Print("OnSwipeDiagonalLeftUp", g));
        Gesture.OnSwipeDiagonalLeftDown(g => Print("OnSwipeDiagonalLeftDown", g));
        Gesture.OnCircle(g => Print("OnCircle", g));
        Gesture.OnZigZag(g => Print("OnZigZag", g));
        Gesture.WhilePanning(g => Print("WhilePanning", g));
        Gesture.WhilePinching(g => Print("WhilePinching", g));
        Gesture.WhilePulling(g => Print("WhilePulling", g));
        Gesture.WhileTwisting(g => Print("WhileTwisting", g));

        var frame = new List<Touch>();
        var lastPosition = new Dictionary<int, Vector2>();
        float frameTime = 0;
        int number = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            number++;
            line = line.Trim();
            // Skipped lines still advance number, so an error names the line's position in the
            // whole input.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;

            // A null separator splits on any whitespace, and dropping empty entries lets fields be
            // set apart by runs of spaces or tabs.
            string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            float time, x, y;
            int fingerId;
            TouchPhase phase;
            // The name check comes first because Enum.TryParse also accepts numbers such as "1"
            // and comma-separated lists; only an exact phase name passes.
            if (fields.Length != 5
                || !float.TryParse(fields[0], out time)
                || !int.TryParse(fields[1], out fingerId)
                || Array.IndexOf(Enum.GetNames(typeof(TouchPhase)), fields[2]) < 0
                || !Enum.TryParse(fields[2], out phase)
                || !float.TryParse(fields[3], out x)
                || !float.TryParse(fields[4], out y))
            {
                Console.Error.WriteLine("line " + number + ": expected \"time fingerId phase x y\", got \"" + line + "\"");
                return 1;
            }

            // Equal times join the pending frame; a new time plays it first. Times 0, 0, 0.05 play
            // two touches together at 0.
            if (frame.Count > 0 && time != frameTime)
            {
                PlayFrame(frameTime, frame.ToArray());
                frame.Clear();
            }
            frameTime = time;

            // As the engine computes it: the move since this finger's previous line, zero on Began.
            Vector2 position = new Vector2(x, y);
            Vector2 previous;
            // A finger's first line also gets zero, and Ended lines keep their real move; e.g.
            // (100, 100) then (110, 95) gives (10, -5).
            Vector2 delta = phase != TouchPhase.Began && lastPosition.TryGetValue(fingerId, out previous) ? position - previous : Vector2.zero;
            lastPosition[fingerId] = position;
            frame.Add(new Touch { fingerId = fingerId, phase = phase, position = position, deltaPosition = delta });
        }
        if (frame.Count > 0)
            PlayFrame(frameTime, frame.ToArray());
        return 0;
    }

    private static void PlayFrame(float time, Touch[] touches)
    {
        Time.time = time;
        Input.touches = touches;
        Gesture.Instance.Update();
        Gesture.Instance.OnGUI();
    }

    /// <summary>
    /// One line an event: the subscribing call's name, then the information's members as name value
    /// pairs. GestureSwipe's positions array is left out.
    /// </summary>
    private static void Print(string name, object information)
    {
        string text = name;
        foreach (PropertyInfo member in information.GetType().GetProperties())
        {
            object value = member.GetValue(information);
            if (value is Array)
                continue;
            // Floats keep at most three decimals, e.g. 2.34567 prints as 2.346 and 10 as 10; other
            // values, vectors included, print through ToString.
            text += " " + member.Name + " " + (value is float ? ((float)value).ToString("0.###") : value);
        }
        Console.WriteLine(text);
    }
}
