/*
 * Turns Unity touch input into tap, swipe, circle, zigzag, tapping, pan, pinch, pull and twist
 * events, and hands them to subscribers registered through static methods. Each frame, Update
 * keeps one Touches record per finger id in a dictionary. A record is created when the finger goes
 * down, sampled about every 0.03 s while it moves, and removed in a second pass once the finger
 * ends or is cancelled. When a single-finger touch is released, the tap, swipe, circle and zigzag
 * checks run on its recorded samples. A single finger held still raises tapping events, and two
 * moving fingers are sorted every frame into pan, pull, pinch or twist. Each gesture has a plain
 * delegate and an information delegate that receives a data object, and each is invoked only when
 * it is non-null.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Input/Gesture")]
public class Gesture : MonoBehaviour
{
    #region Delegates
    /// <summary>
    /// Signature for subscribers that only need to know that a gesture happened, with no data
    /// passed.
    /// </summary>
    public delegate void GestureDelegate();

    /// <summary>
    /// Signature for subscribers that receive a data object describing the gesture. T is the
    /// gesture data type, such as GestureSwipe or GestureZoom.
    /// </summary>
    public delegate void GestureIDelegate<T>(T returnInformation);

    #endregion

    #region Event handlers
    /// <summary>
    /// Plain multicast delegates, one per gesture. Each is null until something subscribes, which
    /// is why every raise site checks for null first.
    /// </summary>
    private GestureDelegate broadcastOnTap;
    private GestureDelegate broadcastOnSwipe;
    private GestureDelegate broadcastOnSwipeL;
    private GestureDelegate broadcastOnSwipeR;
    private GestureDelegate broadcastOnSwipeU;
    private GestureDelegate broadcastOnSwipeD;
    private GestureDelegate broadcastOnSwipeRU;
    private GestureDelegate broadcastOnSwipeRD;
    private GestureDelegate broadcastOnSwipeLU;
    private GestureDelegate broadcastOnSwipeLD;
    private GestureDelegate broadcastOnCircle;
    private GestureDelegate broadcastOnZigZag;
    private GestureDelegate broadcastWhileTapping;
    private GestureDelegate broadcastWhilePanning;
    private GestureDelegate broadcastWhilePinching;
    private GestureDelegate broadcastWhilePulling;
    private GestureDelegate broadcastWhileTwisting;


    /// <summary>
    /// Information counterparts of the plain delegates. One GestureSwipe object is shared by the
    /// general swipe field and the eight direction fields, and GestureZoom serves both pinching and
    /// pulling.
    /// </summary>
    private GestureIDelegate<GestureTap> broadcastOnITap;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipe;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipeL;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipeR;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipeU;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipeD;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipeRU;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipeRD;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipeLU;
    private GestureIDelegate<GestureSwipe> broadcastOnISwipeLD;
    private GestureIDelegate<GestureCircle> broadcastOnICircle;
    private GestureIDelegate<GestureZigZag> broadcastOnIZigZag;
    private GestureIDelegate<GestureTap> broadcastWhileITapping;
    private GestureIDelegate<GesturePan> broadcastWhileIPanning;
    private GestureIDelegate<GestureZoom> broadcastWhileIPinching;
    private GestureIDelegate<GestureZoom> broadcastWhileIPulling;
    private GestureIDelegate<GestureTwist> broadcastWhileITwisting;
    #endregion

	#region Singleton
	/// <summary>
	/// Backing field for Instance; the Instance getter is the only place shown that assigns it.
	/// </summary>
	private static Gesture instance;
	#endregion

	#region useful class
	/// <summary>
	/// Per-finger tracking keyed by Touch.fingerId. Update adds an entry when a touch begins and
	/// removes it after the touch ends or is cancelled. Because Dictionary.Add throws on a key that
	/// is already present, a Began touch whose finger id is still stored would raise
	/// ArgumentException.
	/// </summary>
	private Dictionary<int, Touches> touches = new Dictionary<int, Touches>();
	/// <summary>
	/// Record of one finger's path: sampled points, summed path length, extreme points, start and
	/// end data, and the most fingers seen while it was down.
	/// </summary>
	private class Touches
	{
        public Touches()
        {
            tooLongGesture = false;
            nextCollectDataTime = 0.0f;
            distance = 0.0f;
            angle = 0.0f;

            maxVertical = Vector2.zero;
            minVertical = Vector2.zero;
            maxHorizontal = Vector2.zero;
            minHorizontal = Vector2.zero;
            positionsIndex = 0;

            // Fixed buffer of 100 samples. Update sets tooLongGesture once the buffer fills and
            // stops sampling after that, so at the 0.03 s interval a touch gets roughly three
            // seconds of movement samples.
            positions = new Vector2[100];

            sPosition = Vector2.zero;
            ePosition = Vector2.zero;
            sTime = 0;
            eTime = 0;
            hasMoved = false;
    	}
	
        public bool tooLongGesture { get; set; }
        public float nextCollectDataTime { get; set; }
        /// <summary>
        /// Summed length of the straight steps between stored samples, plus the step to the release
        /// point. Movement within a sampling interval is counted only through the next sample.
        /// </summary>
        public float distance { get; set; }
        /// <summary>
        /// Running total, in degrees, of the turn between consecutive sample segments.
        /// </summary>
        public float angle { get; set; }

        /// <summary>
        /// Whole sample points with the largest and smallest y and x seen so far. They start at the
        /// touch-down point, and CheckCircle and AttemptCircle read them as the circle's extremes.
        /// </summary>
        public Vector2 maxVertical { get; set; }
        public Vector2 minVertical { get; set; }
        public Vector2 maxHorizontal { get; set; }
        public Vector2 minHorizontal { get; set; }
        /// <summary>
        /// Number of samples stored, which is also the next slot to write; Update reads
        /// positions[positionsIndex - 1] as the latest sample.
        /// </summary>
        public int positionsIndex { get; set; }

        public Vector2[] positions { get; set; }

        public Vector2 sPosition { get; set; }
        public Vector2 ePosition { get; set; }
        public float sTime { get; set; }
        public float eTime { get; set; }
        /// <summary>
        /// Set once one sampling step exceeds 2% of both screen width and height; only
        /// AttemptTapping reads it.
        /// </summary>
        public bool hasMoved { get; set; }

        /// <summary>
        /// Highest Input.touchCount seen while this finger was sampled. Update sets it at
        /// touch-down and only ever raises it, so once a second finger joins, this touch no longer
        /// counts as single-finger.
        /// </summary>
        public int maxFingers { get; set; }
	}
	#endregion

	#region Methods
	#region subscribers
	/// <summary>
	/// Each subscriber adds the method to the singleton's multicast delegate, creating the
	/// singleton on first use. Adding the same method twice makes it run twice per event.
	/// </summary>
	public static void OnTap(GestureDelegate method)
	{
		Instance.broadcastOnTap += method;
	}
	public static void OnSwipe(GestureDelegate method)
	{
		Instance.broadcastOnSwipe += method;
	}
	public static void OnSwipeLeft(GestureDelegate method)
	{
		Instance.broadcastOnSwipeL += method;
	}
	public static void OnSwipeRight(GestureDelegate method)
	{
		Instance.broadcastOnSwipeR += method;
	}
	public static void OnSwipeUp(GestureDelegate method)
	{
		Instance.broadcastOnSwipeU += method;
	}
	public static void OnSwipeDown(GestureDelegate method)
	{
		Instance.broadcastOnSwipeD += method;
	}
	public static void OnSwipeDiagonalRightUp(GestureDelegate method)
	{
		Instance.broadcastOnSwipeRU += method;
	}
	public static void OnSwipeDiagonalRightDown(GestureDelegate method)
	{
		Instance.broadcastOnSwipeRD += method;
	}
	public static void OnSwipeDiagonalLeftUp(GestureDelegate method)
	{
		Instance.broadcastOnSwipeLU += method;
	}
	public static void OnSwipeDiagonalLeftDown(GestureDelegate method)
	{
		Instance.broadcastOnSwipeLD += method;
	}
	
	public static void OnCircle(GestureDelegate method)
	{
		Instance.broadcastOnCircle += method;
	}
	
	public static void OnZigZag(GestureDelegate method)
	{
		Instance.broadcastOnZigZag += method;
	}
	
	public static void WhileTapping(GestureDelegate method)
	{
		Instance.broadcastWhileTapping += method;
	}
	public static void WhilePanning(GestureDelegate method)
	{
		Instance.broadcastWhilePanning += method;
	}
	public static void WhilePinching(GestureDelegate method)
	{
		Instance.broadcastWhilePinching += method;
	}
	public static void WhilePulling(GestureDelegate method)
	{
		Instance.broadcastWhilePulling += method;
	}
	public static void WhileTwisting(GestureDelegate method)
	{
		Instance.broadcastWhileTwisting += method;
	}
	#endregion

    #region  informations subscribers
    /// <summary>
    /// Overloads of the plain subscribers that take the information delegate type, so the compiler
    /// chooses the overload from the delegate type passed.
    /// </summary>
    public static void OnTap(GestureIDelegate<GestureTap> method)
    {
        Instance.broadcastOnITap += method;
    }
    public static void OnSwipe(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipe += method;
    }
    public static void OnSwipeLeft(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeL += method;
    }
    public static void OnSwipeRight(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeR += method;
    }
    public static void OnSwipeUp(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeU += method;
    }
    public static void OnSwipeDown(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeD += method;
    }
    public static void OnSwipeDiagonalRightUp(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeRU += method;
    }
    public static void OnSwipeDiagonalRightDown(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeRD += method;
    }
    public static void OnSwipeDiagonalLeftUp(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeLU += method;
    }
    public static void OnSwipeDiagonalLeftDown(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeLD += method;
    }

    public static void OnCircle(GestureIDelegate<GestureCircle> method)
    {
        Instance.broadcastOnICircle += method;
    }

    public static void OnZigZag(GestureIDelegate<GestureZigZag> method)
    {
        Instance.broadcastOnIZigZag += method;
    }

    public static void WhileTapping(GestureIDelegate<GestureTap> method)
    {
        Instance.broadcastWhileITapping += method;
    }
    public static void WhilePanning(GestureIDelegate<GesturePan> method)
    {
        Instance.broadcastWhileIPanning += method;
    }
    public static void WhilePinching(GestureIDelegate<GestureZoom> method)
    {
        Instance.broadcastWhileIPinching += method;
    }
    public static void WhilePulling(GestureIDelegate<GestureZoom> method)
    {
        Instance.broadcastWhileIPulling += method;
    }
    public static void WhileTwisting(GestureIDelegate<GestureTwist> method)
    {
        Instance.broadcastWhileITwisting += method;
    }
    #endregion

    #region un-subscribers
    /// <summary>
    /// Each Stop method removes one registration of the method with -=. Removing a method that was
    /// never added leaves the delegate unchanged.
    /// </summary>
    public static void StopTap(GestureDelegate method)
	{
		Instance.broadcastOnTap -= method;
	}
	public static void StopSwipe(GestureDelegate method)
	{
		Instance.broadcastOnSwipe -= method;
	}
	public static void StopSwipeLeft(GestureDelegate method)
	{
		Instance.broadcastOnSwipeL -= method;
	}
	public static void StopSwipeRight(GestureDelegate method)
	{
		Instance.broadcastOnSwipeR -= method;
	}
	public static void StopSwipeUp(GestureDelegate method)
	{
		Instance.broadcastOnSwipeU -= method;
	}
	public static void StopSwipeDown(GestureDelegate method)
	{
		Instance.broadcastOnSwipeD -= method;
	}
	public static void StopSwipeDiagonalRightUp(GestureDelegate method)
	{
		Instance.broadcastOnSwipeRU -= method;
	}
	public static void StopSwipeDiagonalRightDown(GestureDelegate method)
	{
		Instance.broadcastOnSwipeRD -= method;
	}
	public static void StopSwipeDiagonalLeftUp(GestureDelegate method)
	{
		Instance.broadcastOnSwipeLU -= method;
	}
	public static void StopSwipeDiagonalLeftDown(GestureDelegate method)
	{
		Instance.broadcastOnSwipeLD -= method;
	}
	
	public static void StopCircle(GestureDelegate method)
	{
		Instance.broadcastOnCircle -= method;
	}
	
	public static void StopZigZag(GestureDelegate method)
	{
		Instance.broadcastOnZigZag -= method;
	}
	
	public static void StopTapping(GestureDelegate method)
	{
		Instance.broadcastWhileTapping -= method;
	}
	public static void StopPanning(GestureDelegate method)
	{
		Instance.broadcastWhilePanning -= method;
	}
	public static void StopPinching(GestureDelegate method)
	{
		Instance.broadcastWhilePinching -= method;
	}
	public static void StopPulling(GestureDelegate method)
	{
		Instance.broadcastWhilePulling -= method;
	}
	public static void StopTwisting(GestureDelegate method)
	{
		Instance.broadcastWhileTwisting -= method;
	}
	#endregion

    #region informations un-subscribers
    /// <summary>
    /// Information counterparts of the Stop methods; a method must be removed through the overload
    /// matching the delegate type it was added with.
    /// </summary>
    public static void StopTap(GestureIDelegate<GestureTap> method)
    {
        Instance.broadcastOnITap -= method;
    }
    public static void StopSwipe(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipe -= method;
    }
    public static void StopSwipeLeft(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeL -= method;
    }
    public static void StopSwipeRight(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeR -= method;
    }
    public static void StopSwipeUp(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeU -= method;
    }
    public static void StopSwipeDown(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeD -= method;
    }
    public static void StopSwipeDiagonalRightUp(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeRU -= method;
    }
    public static void StopSwipeDiagonalRightDown(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeRD -= method;
    }
    public static void StopSwipeDiagonalLeftUp(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeLU -= method;
    }
    public static void StopSwipeDiagonalLeftDown(GestureIDelegate<GestureSwipe> method)
    {
        Instance.broadcastOnISwipeLD -= method;
    }

    public static void StopCircle(GestureIDelegate<GestureCircle> method)
    {
        Instance.broadcastOnICircle -= method;
    }

    public static void StopZigZag(GestureIDelegate<GestureZigZag> method)
    {
        Instance.broadcastOnIZigZag -= method;
    }

    public static void StopTapping(GestureIDelegate<GestureTap> method)
    {
        Instance.broadcastWhileITapping -= method;
    }
    public static void StopPanning(GestureIDelegate<GesturePan> method)
    {
        Instance.broadcastWhileIPanning -= method;
    }
    public static void StopPinching(GestureIDelegate<GestureZoom> method)
    {
        Instance.broadcastWhileIPinching -= method;
    }
    public static void StopPulling(GestureIDelegate<GestureZoom> method)
    {
        Instance.broadcastWhileIPulling -= method;
    }
    public static void StopTwisting(GestureIDelegate<GestureTwist> method)
    {
        Instance.broadcastWhileITwisting -= method;
    }
    #endregion

	/// <summary>
	/// Draws debugText as a label on the right half of the screen, 30 px from the top, with 60 px
	/// taken off its width and height.
	/// </summary>
	public void OnGUI()
	{
		Rect rect = new  Rect(Screen.width/2f, 30, Screen.width/2f-60, Screen.height-60);
		GUI.Label (rect,debugText);
	}
	#region private

    /// <summary>
    /// Minimum time in seconds between two stored samples of one finger; a frame is sampled only
    /// when the current time has passed nextCollectDataTime.
    /// </summary>
    private static float offsetTime = 0.03f;
	private string debugText = string.Empty;
	/// <summary>
	/// Prepends, so the newest message appears at the top of the label.
	/// </summary>
	private void DebugText(string text)
	{
		debugText = text + "\n" + debugText;
	}
	
    /// <summary>
    /// A tap is a touch whose summed sampled path is at most 10 px and whose buffer did not fill;
    /// duration plays no part. Steps of 4 and 5 px give 9 px, which counts as a tap.
    /// </summary>
    private bool CheckTap(int tID)
    {
        if (touches[tID].tooLongGesture)
            return false;

        if (touches[tID].distance <= 10)
            return true;
        return false;
    }

    /// <summary>
    /// Diagonal names give start and end corners: D_LD_RU runs from lower-left to upper-right, and
    /// AttemptSwipe maps it to the right-up events. NONE means no swipe at all, while UNDEFINED
    /// means a straight swipe whose direction fits no band.
    /// </summary>
    private enum SWIPE_DIRECTION { NONE, UNDEFINED, H_LEFT, H_RIGHT, V_UP, V_DOWN, D_LU_RD, D_LD_RU, D_RU_LD, D_RD_LU }
    /// <summary>
    /// Classifies a finished single-finger path into a swipe direction, using the summed path for
    /// length and straightness and the start-to-end vector for direction.
    /// </summary>
    private SWIPE_DIRECTION CheckSwipe(int tID)
    {
        if(touches[tID].tooLongGesture)
            return SWIPE_DIRECTION.NONE;

        // Paths of 30 px or less are not swipes. This keeps swipes apart from taps, which need 10
        // px or less.
        if (touches[tID].distance > 30)
        {
            //Check for length
            float diff = Vector2.Distance(touches[tID].sPosition, touches[tID].ePosition);
            float distance = touches[tID].distance;

            // Straightness test: it reduces to path < 1.05 × straight distance. A straight
            // distance of 100 with a path of 104 passes (104 − 5 = 99 < 100), but a path of 106
            // gives 101 and fails, so the result is NONE.
            if (distance - 0.05*diff < diff)
            {
                //Check for direction
                Vector2 dir = (touches[tID].ePosition - touches[tID].sPosition).normalized;
                // Vector2.Angle gives the unsigned angle from the right axis in 0..180. The sign
                // of dir.y, which is positive upward in Unity screen coordinates, separates up
                // from down inside each band.
                float angle = Vector2.Angle(dir, Vector2.right);

                // Under 15° counts as right and 165°–195° as left. The gaps between bands (15–20,
                // 70–75, 105–110, 160–165) fall through to UNDEFINED.
                if (angle > 345 || angle < 15)
                    return SWIPE_DIRECTION.H_RIGHT;

                if (angle > 165 && angle < 195)
                    return SWIPE_DIRECTION.H_LEFT;

                if (angle > 75 && angle < 105)
                {
                    if (dir.y > 0)
                        return SWIPE_DIRECTION.V_UP;
                    else
                        return SWIPE_DIRECTION.V_DOWN;
                }

                // Example: dir (0.71, 0.71) gives 45° with y > 0, so D_LD_RU; dir (0.71, −0.71)
                // gives 45° with y < 0, so D_LU_RD.
                if (angle > 20 && angle < 70)
                {
                    if (dir.y > 0)
                        return SWIPE_DIRECTION.D_LD_RU;
                    else
                        return SWIPE_DIRECTION.D_LU_RD;
                }

                // Example: dir (−0.71, 0.71) gives 135° with y > 0, so D_RD_LU, which AttemptSwipe
                // reports as left-up.
                if (angle > 110 && angle < 160)
                {
                    if (dir.y > 0)
                        return SWIPE_DIRECTION.D_RD_LU;
                    else
                        return SWIPE_DIRECTION.D_RU_LD;
                }
                return SWIPE_DIRECTION.UNDEFINED;
            }
        }
        return SWIPE_DIRECTION.NONE;
    }

    /// <summary>
    /// Accepts a path when all samples lie in a ring around the centre of the four extreme points
    /// and the path turns 250° to 540° in total. At least 5 samples are required.
    /// </summary>
    private bool CheckCircle(int tID)
    {
        if (touches[tID].positionsIndex < 5)
            return false;

        Vector2 mV = touches[tID].maxVertical;
        Vector2 lV = touches[tID].minVertical;
        Vector2 hH = touches[tID].maxHorizontal;
        Vector2 lH = touches[tID].minHorizontal;

        // Centre estimate: the mean of the topmost, bottommost, rightmost and leftmost sample
        // points.
        Vector2 cP = new Vector2((mV.x + lV.x + hH.x + lH.x)/4, (mV.y + lV.y + hH.y + lH.y) / 4);
        float d1 = Vector2.Distance(mV, cP);
        float d2 = Vector2.Distance(lV, cP);
        float d3 = Vector2.Distance(hH, cP);
        float d4 = Vector2.Distance(lH, cP);

        float meanDist = (d1 + d2 + d3 + d4) / 4;
        // The ring spans 50% to 150% of the mean extreme distance. For a circle of radius 100 px,
        // minRad is 50 and maxRad is 150.
        float minRad = (float)(meanDist - meanDist * 0.50);
        float maxRad = (float)(meanDist + meanDist * 0.50);

        // Neighbouring extremes must be at least minRad apart. On a nearly straight stroke two
        // extremes share an end point, so their distance is near zero and the stroke is rejected.
        if (Vector2.Distance(mV, lV) < minRad)
            return false;
        if (Vector2.Distance(lV, hH) < minRad)
            return false;
        if (Vector2.Distance(hH, lH) < minRad)
            return false;
        if (Vector2.Distance(lH, mV) < minRad)
            return false;

        // Sums the turn between each segment and the one before it, starting once two segments
        // exist. Samples are checked against the ring before the first two are skipped, so the
        // touch-down point must also lie in the ring.
        float absAngles = 0;
        for (int i = 0; i < touches[tID].positionsIndex; i++)
        {
            float dist = Vector2.Distance(touches[tID].positions[i], cP);
            if(dist > maxRad)
                return false;
            if(dist < minRad)
                return false;

            if(i < 2)
                continue;

            Vector2 current = touches[tID].positions[i] - touches[tID].positions[i-1];
            Vector2 previous= touches[tID].positions[i-1] - touches[tID].positions[i-2];
            

            if (i > 0)
                absAngles += Mathf.Abs(Vector2.Angle(current, previous));
        }
        
        // One full loop turns about 360° and passes. A half loop of about 180° fails, and so does
        // a loop and a half of 540° or more, because both bounds are strict.
        if (absAngles > 250 && absAngles < 540)
            return true;
        return false;
    }

    /// <summary>
    /// Accepts a path that keeps heading the same overall way while turning sharply several times.
    /// At least 5 samples are required.
    /// </summary>
    private bool CheckZigZag(int tID)
    {
        if (touches[tID].positionsIndex < 5)
            return false;

        // mP and eP average the interior samples of the first and second halves (the first and
        // last samples are left out); eP − mP then gives the overall heading.
        Vector2 mP = Vector2.zero;
        int mC = 0;
        Vector2 eP = Vector2.zero;
        int eC = 0;

        // With at least 5 samples, the first half gets floor(n/2) − 1 ≥ 1 samples and the second
        // half at least 1, so neither division below is by zero. For n = 5, sample 1 goes to mP
        // and samples 2 and 3 go to eP.
        for (int i = 1; i < touches[tID].positionsIndex - 1; i++)
        {
            if (i < touches[tID].positionsIndex / 2)
            {
                mP += touches[tID].positions[i];
                mC++;
            }
            else
            {
                eP += touches[tID].positions[i];
                eC++;
            }
        }

        mP /= mC;
        eP /= eC;

        int c = 0;
        int d = 0;

        // For each run of three samples, c counts sharp bends and d counts chords from the earlier
        // sample that point against the overall heading.
        Vector2 where = eP - mP;
        for (int i = 2; i < touches[tID].positionsIndex; i++)
        {
            Vector2 cVect = touches[tID].positions[i];
            Vector2 pVect = touches[tID].positions[i-1];
            Vector2 sVect = touches[tID].positions[i-2];

            Vector2 p = pVect - sVect;
            Vector2 chord = cVect - sVect;

            // A bend counts when the chord from sample i−2 to i is more than 25° off the first
            // step of that run, that is, when the middle point sticks out to one side.
            if(Vector2.Angle(p,chord) > 25)
                c++;

            // A negative dot product means this chord points backwards against the overall
            // heading.
            if (Vector2.Dot(chord, where) < 0)
                d++;
        }

        // Three backward chords are allowed; a fourth rejects the path. At least three sharp bends
        // are needed.
        if(d > 3)
            return false;

        if (c < 3)
            return false;

        return true;
    }
	#endregion
    
	#region Update
	/// <summary>
	/// Raises tap events for a single-finger touch that CheckTap accepts. The duration passed is
	/// release time minus touch-down time.
	/// </summary>
	private void AttemptTap(int tID)
    {
        if (touches[tID].maxFingers == 1)
        {
            if (CheckTap(tID))
            {
                if(broadcastOnTap != null) broadcastOnTap();
                if (broadcastOnITap != null)
                {
                    GestureTap gt = new GestureTap(touches[tID].sPosition, touches[tID].eTime - touches[tID].sTime);
                    broadcastOnITap(gt);
                }
            }
        }
    }
    /// <summary>
    /// Raises the general swipe events for any result other than NONE, including UNDEFINED, then
    /// the one direction pair that matches. Every subscriber receives the same GestureSwipe object.
    /// </summary>
    private void AttemptSwipe(int tID)
    {
        if (touches[tID].maxFingers != 1)
            return;

        SWIPE_DIRECTION swipe = CheckSwipe(tID);
        if (swipe != SWIPE_DIRECTION.NONE)
        {
            // Passes the whole 100-slot positions array, slots past positionsIndex included,
            // together with the unit start-to-end direction and the summed path length.
            GestureSwipe gt = new GestureSwipe(touches[tID].sPosition,touches[tID].ePosition, touches[tID].positions, (touches[tID].ePosition - touches[tID].sPosition).normalized, touches[tID].distance);
            if (broadcastOnSwipe != null) broadcastOnSwipe();
            if (broadcastOnISwipe != null) broadcastOnISwipe(gt);
            switch (swipe)
            {
                case SWIPE_DIRECTION.H_RIGHT:
                    {
                        if (broadcastOnSwipeR != null) broadcastOnSwipeR();
                        if (broadcastOnISwipeR != null) broadcastOnISwipeR(gt);
                    }
                    break;
                case SWIPE_DIRECTION.H_LEFT:
                    {
                        if (broadcastOnSwipeL != null) broadcastOnSwipeL();
                        if (broadcastOnISwipeL != null) broadcastOnISwipeL(gt);
                    }
                    break;
                case SWIPE_DIRECTION.V_UP:
                    {
                        if (broadcastOnSwipeU != null) broadcastOnSwipeU();
                        if (broadcastOnISwipeU != null) broadcastOnISwipeU(gt);
                    }
                    break;
                case SWIPE_DIRECTION.V_DOWN:
                    {
                        if (broadcastOnSwipeD != null) broadcastOnSwipeD();
                        if (broadcastOnISwipeD != null) broadcastOnISwipeD(gt);
                    }
                    break;
                // The direction names run start-to-end, so D_LD_RU (lower-left to upper-right)
                // raises the right-up events, and likewise for the other diagonals.
                case SWIPE_DIRECTION.D_LD_RU:
                    {
                        if (broadcastOnSwipeRU != null) broadcastOnSwipeRU();
                        if (broadcastOnISwipeRU != null) broadcastOnISwipeRU(gt);
                    }
                    break;
                case SWIPE_DIRECTION.D_LU_RD:
                    {
                        if (broadcastOnSwipeRD != null) broadcastOnSwipeRD();
                        if (broadcastOnISwipeRD != null) broadcastOnISwipeRD(gt);
                    }
                    break;
                case SWIPE_DIRECTION.D_RD_LU:
                    {
                        if (broadcastOnSwipeLU != null) broadcastOnSwipeLU();
                        if (broadcastOnISwipeLU != null) broadcastOnISwipeLU(gt);
                    }
                    break;
                case SWIPE_DIRECTION.D_RU_LD:
                    {
                        if (broadcastOnSwipeLD != null) broadcastOnSwipeLD();
                        if (broadcastOnISwipeLD != null) broadcastOnISwipeLD(gt);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Raises circle events for a single-finger touch that CheckCircle accepts. The data object is
    /// built only when an information subscriber exists.
    /// </summary>
    private void AttemptCircle(int tID)
    {
        if (touches[tID].maxFingers == 1)
        {
            if (CheckCircle(tID))
            {
                if (broadcastOnCircle != null) broadcastOnCircle();
                if (broadcastOnICircle != null)
                {
                    Vector2 mV = touches[tID].maxVertical;
                    Vector2 lV = touches[tID].minVertical;
                    Vector2 hH = touches[tID].maxHorizontal;
                    Vector2 lH = touches[tID].minHorizontal;

                    Vector2 c = Vector2.zero;
                    c += hH;
                    c += lH;
                    c += mV;
                    c += lV;

                    float r = 0.0f;
                    r += Vector2.Distance(hH, lH);
                    r += Vector2.Distance(mV, lV);

                    // Centre is the mean of the four extreme points. The radius is half the mean
                    // of the horizontal and vertical spans: spans of 200 and 180 give 95.
                    GestureCircle gt = new GestureCircle(c/4, r/4);
                    broadcastOnICircle(gt);
                }
            }
        }
    }
    /// <summary>
    /// Raises zigzag events for a single-finger touch that CheckZigZag accepts. The data carries
    /// the unit start-to-end direction and the straight start-to-end distance, not the path length.
    /// </summary>
    private void AttemptZigZag(int tID)
    {
        if (touches[tID].maxFingers == 1)
        {
            if (CheckZigZag(tID))
            {
                if (broadcastOnZigZag != null) broadcastOnZigZag();
                if (broadcastOnIZigZag != null)
                {
                    GestureZigZag gt = new GestureZigZag((touches[tID].ePosition - touches[tID].sPosition).normalized, Vector2.Distance(touches[tID].sPosition, touches[tID].ePosition));
                    broadcastOnIZigZag(gt);
                }
            }
        }
    }
    /// <summary>
    /// Raises tapping events while a finger is held without a qualifying move for more than 0.1 s.
    /// Update calls this from the Stationary phase at most once per sampling interval, so the
    /// events repeat about every 0.03 s, each carrying the time held so far.
    /// </summary>
    private void AttemptTapping(int tID)
    {
        if (touches[tID].maxFingers != 1)
            return;
        
        if (touches[tID].hasMoved == false && Time.time - touches[tID].sTime > 0.1f)
        {
            if (broadcastWhileTapping != null) broadcastWhileTapping();
            if (broadcastWhileITapping != null)
            {
                GestureTap gt = new GestureTap(touches[tID].sPosition, Time.time - touches[tID].sTime);
                broadcastWhileITapping(gt);
            }
        }
    }
    /// <summary>
    /// Sorts the current movement of touches 0 and 1 into pan, pull, pinch or twist. Update calls
    /// it when two touches are down and the touch at index 1 is in the Moved phase, and it reads
    /// both fingers' Touches entries.
    /// </summary>
    private void AttemptTwoFingersGesture()
    {
        Touch t1 = Input.GetTouch(0);
        Touch t2 = Input.GetTouch(1);

        // Frames in which either finger has a zero delta are ignored, so the directions below are
        // never taken from zero vectors.
        if (t1.deltaPosition == Vector2.zero)
            return;
        if (t2.deltaPosition == Vector2.zero)
            return;

        // The expression reduces to deltaPosition, so s1 and s2 are each finger's movement this
        // frame.
        Vector2 s1 = t1.position - (t1.position - t1.deltaPosition);
        Vector2 s2 = t2.position - (t2.position - t2.deltaPosition);

        // Fingers moving within 25° of each other count as a pan. The pan data holds the mean
        // per-frame speed, the midpoint of both start positions, the current midpoint and the mean
        // movement.
        float angleBetweenFingersVelCur = Vector2.Angle(s1, s2);

        //check for pan
        if (angleBetweenFingersVelCur < 25)
        {
            if (broadcastWhilePanning != null) broadcastWhilePanning();
            if (broadcastWhileIPanning != null)
            {
                GesturePan gt = new GesturePan((s1.magnitude + s2.magnitude) / 2, (touches[t1.fingerId].sPosition + touches[t2.fingerId].sPosition)/2, (t1.position + t2.position)/2, (s1 + s2) / 2);
                broadcastWhileIPanning(gt);
            }
            return;
        }

        //check for pulling
        Vector2 d = (t1.position - t1.deltaPosition + t2.position - t2.deltaPosition) / 2;
        // d is the midpoint of the two previous positions, and f1 and f2 point outward from it to
        // each finger. Each movement is then compared with its outward direction.
        Vector2 f1 = t1.position - t1.deltaPosition - d;
        Vector2 f2 = t2.position - t2.deltaPosition - d;

        float dot1 = Vector3.Dot(f1.normalized, s1.normalized);
        float dot2 = Vector3.Dot(f2.normalized, s2.normalized);

        // Converts each dot product to an angle in degrees: 0° means moving straight outward from
        // the midpoint, and 180° means moving straight inward.
        float angle1 = Mathf.Acos(dot1) * Mathf.Rad2Deg;
        float angle2 = Mathf.Acos(dot2) * Mathf.Rad2Deg;


        // Example: previous positions (100,0) and (300,0) give the midpoint (200,0), f1 (−100,0)
        // and f2 (100,0). Moves of (−5,0) and (5,0) give 0° for both fingers, so this is a pull.
        if (angle1 < 20 && angle2 < 20)
        {
            if (broadcastWhilePulling != null) broadcastWhilePulling();
            if (broadcastWhileIPulling != null)
            {
                GestureZoom gt = new GestureZoom(s1.magnitude + s2.magnitude, (t1.position + t2.position) / 2, t1.position, t2.position);
                broadcastWhileIPulling(gt);
            }
            return;
        }

        // Both fingers heading inward within 20° is a pinch. The zoom data reports the sum of the
        // two per-frame movements, the midpoint and both positions.
        if (angle1 > 160 && angle2 > 160)
        {
            if (broadcastWhilePinching != null) broadcastWhilePinching();
            if (broadcastWhileIPinching != null)
            {
                GestureZoom gt = new GestureZoom(s1.magnitude + s2.magnitude, (t1.position + t2.position) / 2, t1.position, t2.position);
                broadcastWhileIPinching(gt);
            }
            return;
        }

        // Both fingers moving roughly at right angles to the line out from the midpoint (60°–120°)
        // is a twist. Mixed cases that fit no band raise nothing.
        if (angle1 > 60 && angle1 < 120 && angle2 > 60 && angle2 < 120)
        {
            if (broadcastWhileTwisting != null) broadcastWhileTwisting();
            if (broadcastWhileITwisting != null)
            {
                bool rotateClockwise;
                // Direction comes from the finger higher on screen: if its x movement is zero or
                // positive the twist counts as clockwise, so an upper finger moving right gives
                // clockwise.
                if (t1.position.y > t2.position.y)
                    rotateClockwise = (s1.x < 0) ? false : true;
                else
                    rotateClockwise = (s2.x < 0) ? false : true;
                GestureTwist gt = new GestureTwist((t1.position + t2.position) / 2, t1.deltaPosition.magnitude + t2.deltaPosition.magnitude, rotateClockwise, t1.position, t2.position);
                broadcastWhileITwisting(gt);
            }
            return;
        }


    }
	#endregion
	#endregion

	#region MonoBehaviour
	/// <summary>
	/// Runs once per frame. The first pass updates each touch by phase and runs the recognisers;
	/// the second pass then removes ended and cancelled touches, so the recognisers can still read
	/// those entries during the same frame.
	/// </summary>
	public void Update()
	{
		
		// With no touches nothing happens, and the tracked entries stay as they are.
		if(Input.touchCount >0)
		{
		    for(int i=0; i<Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
		        int tID = t.fingerId;
		        float cTime = Time.time;
		        Vector2 cPos = t.position;
		        if (t.phase == TouchPhase.Began)
		        {
		            // Touch-down creates the record, stores the start time and position, and
		            // stores the touch-down point as sample 0, so later phases can always read the
		            // previous sample at positionsIndex − 1.
		            touches.Add(t.fingerId, new Touches());
		            touches[tID].sTime =cTime;
		            touches[tID].sPosition = cPos;
		            // The first movement sample cannot be taken sooner than offsetTime after
		            // touch-down.
		            touches[tID].nextCollectDataTime = cTime + offsetTime;
		            touches[tID].positions[touches[tID].positionsIndex++] = cPos;
		            // Set at touch-down too, so a release before the first sample still sees one finger.
		            touches[tID].maxFingers = Input.touchCount;

		            // All four extremes start at the touch-down point, so a path that never moves
		            // leaves them equal.
		            touches[tID].maxVertical = cPos;
		            touches[tID].minVertical = cPos;
		            touches[tID].minHorizontal = cPos;
		            touches[tID].maxHorizontal = cPos;
		        }
		        else if (t.phase == TouchPhase.Moved)
		        {
		            // Samples only when the interval has passed and the buffer is not full. On
		            // other frames nothing is added to distance; the next sample measures from the
		            // last stored point.
		            if (touches[tID].nextCollectDataTime < cTime && touches[tID].tooLongGesture == false)
		            {
		                touches[tID].nextCollectDataTime = cTime + offsetTime;
		                // sPos is the last stored sample, and each step is measured from it.
		                Vector2 sPos = touches[tID].positions[touches[tID].positionsIndex - 1];
		                float magn = (cPos - sPos).magnitude;

		                touches[tID].distance += magn;
		                touches[tID].positions[touches[tID].positionsIndex++] = cPos;
		                // If another finger goes down during this touch, maxFingers rises above 1
		                // and this touch will no longer raise single-finger gestures when
		                // released.
		                touches[tID].maxFingers = Mathf.Max(touches[tID].maxFingers, Input.touchCount);

		                // A step must exceed 2% of both dimensions. On a 1080×1920 screen that
		                // means more than 21.6 px against the width and more than 38.4 px against
		                // the height.
		                if (magn / Screen.width > 0.02f && magn / Screen.height > 0.02f)
		                    touches[tID].hasMoved = true;

		                if (touches[tID].positionsIndex > 2)
		                {
		                    // earlierPos is the sample two steps back, so dir3 is the previous segment
		                    // and dir2 the current one; angle adds up the turning between them.
		                    Vector2 earlierPos = touches[tID].positions[touches[tID].positionsIndex - 3];
		                    Vector2 dir2 = cPos - sPos;
		                    Vector2 dir3 = sPos - earlierPos;

		                    touches[tID].angle += Vector2.Angle(dir2, dir3);
		                }

		                //horizontal and vertical limits
		                if (cPos.y < touches[tID].minVertical.y)
		                    touches[tID].minVertical = cPos;
		                if (cPos.y > touches[tID].maxVertical.y)
		                    touches[tID].maxVertical = cPos;
		                if (cPos.x > touches[tID].maxHorizontal.x)
		                    touches[tID].maxHorizontal = cPos;
		                if (cPos.x < touches[tID].minHorizontal.x)
		                    touches[tID].minHorizontal = cPos;

		                // When the hundredth slot is used, further sampling stops and the Ended
		                // branch skips its update. CheckTap and CheckSwipe then report no gesture,
		                // while circle and zigzag still work on the 100 stored samples.
		                if (touches[tID].positionsIndex >= touches[tID].positions.Length)
		                    touches[tID].tooLongGesture = true;
		            }

		            // Runs at most once per frame: only when the touch at index 1 is the one being
		            // processed in the Moved phase.
		            if (Input.touchCount == 2)
		            {
		                if (Input.GetTouch(1).fingerId == tID)
		                {
		                    AttemptTwoFingersGesture();
		                }
		            }
		        }
		        else if (t.phase == TouchPhase.Stationary)
		        {
		            // A stationary finger stores no sample, but on the same schedule it still
		            // updates maxFingers and may raise tapping events.
		            if (touches[tID].nextCollectDataTime < cTime && touches[tID].tooLongGesture == false)
		            {
		                touches[tID].nextCollectDataTime = cTime + offsetTime;

		                touches[tID].maxFingers = Mathf.Max(touches[tID].maxFingers, Input.touchCount);

		                if (touches[tID].maxFingers == 1)
		                {
		                    AttemptTapping(tID);
		                }
		            }
		        }
		        else if (t.phase == TouchPhase.Ended)
		        {
		            // Release adds the final point even if the sampling interval has not passed.
		            // The earlier checks keep positionsIndex below 100 here, so the write stays
		            // inside the buffer.
		            if (touches[tID].tooLongGesture == false)
		            {

		                // eTime and ePosition are assigned only here, on release.
		                touches[tID].eTime = cTime;
		                touches[tID].ePosition = cPos;

		                Vector2 sPos = touches[tID].positions[touches[tID].positionsIndex - 1];
		                touches[tID].distance += (cPos - sPos).magnitude;
		                touches[tID].positions[touches[tID].positionsIndex++] = cPos;

		                //horizontal and vertical limits
		                if (cPos.y < touches[tID].minVertical.y)
		                    touches[tID].minVertical = cPos;
		                if (cPos.y > touches[tID].maxVertical.y)
		                    touches[tID].maxVertical = cPos;
		                if (cPos.x > touches[tID].maxHorizontal.x)
		                    touches[tID].maxHorizontal = cPos;
		                if (cPos.x < touches[tID].minHorizontal.x)
		                    touches[tID].minHorizontal = cPos;
		            }
		            // Recognisers run in this order. Tap and swipe exclude each other through
		            // their distance thresholds (at most 10 px versus over 30 px), but circle and
		            // zigzag are checked on their own.
		            if (touches[tID].maxFingers == 1)
		            {
		                AttemptTap(tID);
		                AttemptSwipe(tID); 
                        AttemptCircle(tID);
                        AttemptZigZag(tID);
		            }
		        }
			}
		    
		    // Removal is done in a separate pass so that every touch's processing in this frame
		    // has finished first. Cancelled touches are dropped here without any gesture check.
		    for (int i = 0; i < Input.touchCount; ++i)
		    {
			    Touch t = Input.GetTouch(i);
			    if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			    {
				    int tID = t.fingerId;
				    touches.Remove(tID);
			    }
		    }
		}
		
	}
	#endregion

	#region accessors
	/// <summary>
	/// Creates a GameObject named "GestureSystem" with this component the first time it is read
	/// while instance is null. The new component's Update then runs every frame, so subscribing
	/// alone starts detection.
	/// </summary>
	public static Gesture Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject g = new GameObject("GestureSystem");
				instance = g.AddComponent<Gesture>();
			}
			return instance;
		}
	}
	#endregion
}
