/*
 * Turns a fraction into a point along the control points and draws that path as a gizmo. Interp
 * clamps the fraction to 0..1, reshapes it with Ease, and then picks the curve from the number of
 * points; a single point always comes back as itself. GizmoDraw outlines the path by sampling
 * Interp.
 */
using UnityEngine;

/// <summary>
/// A path through control points, walked by a fraction from 0 to 1: two points make a line, three a
/// quadratic and four a cubic Bezier curve, more a Catmull-Rom spline (CurveUtil). The easing type
/// bends the fraction at the start (easeIn), at the end (easeOut) or both.
/// </summary>
public static class Spline
{
    public class Path
    {
        public Vector3[] path;

        public int Length
        {
            // A null point array counts as zero points.
            get { return path == null ? 0 : path.Length; }
        }
    }

    public static Vector3 Interp(Path pts, float t, EasingType ease, bool easeIn, bool easeOut)
    {
        return Interp(pts.path, t, ease, easeIn, easeOut);
    }

    public static Vector3 Interp(Vector3[] pts, float t, EasingType ease, bool easeIn, bool easeOut)
    {
        t = Ease(Mathf.Clamp01(t), ease, easeIn, easeOut);
        switch (pts.Length)
        {
            case 1: return pts[0];
            case 2: return Vector3.Lerp(pts[0], pts[1], t);
            // The middle point is passed last, after both end points.
            case 3: return QuadBez.Interp(pts[0], pts[2], pts[1], t);
            // The end points are passed first, then the two inner points.
            case 4: return CubicBez.Interp(pts[0], pts[3], pts[1], pts[2], t);
            default: return CRSpline.Interp(pts, t);
        }
    }

    public static void GizmoDraw(Vector3[] pts, float t, EasingType ease, bool easeIn, bool easeOut)
    {
        Gizmos.color = Color.white;
        Vector3 prevPt = Interp(pts, 0, ease, easeIn, easeOut);
        // Draws 20 segments between 21 samples at t = 0, 0.05, … 1.
        for (int i = 1; i <= 20; i++)
        {
            Vector3 currPt = Interp(pts, i / 20.0f, ease, easeIn, easeOut);
            Gizmos.DrawLine(currPt, prevPt);
            prevPt = currPt;
        }
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(Interp(pts, t, ease, easeIn, easeOut), Interp(pts, t, ease, easeIn, easeOut));
    }

    private static float Ease(float t, EasingType ease, bool easeIn, bool easeOut)
    {
        if (!easeIn && !easeOut)
        {
            return t;
        }
        if (easeIn && easeOut)
        {
            // Each half runs EaseIn over double speed and is scaled by half. With Quadratic,
            // t=0.25 gives 0.125 and t=0.75 gives 0.875.
            return t < 0.5f ? EaseIn(t * 2, ease) * 0.5f : 0.5f + (1 - EaseIn((1 - t) * 2, ease)) * 0.5f;
        }
        // Ease-out alone mirrors EaseIn, so Quadratic at t=0.5 gives 0.75.
        return easeIn ? EaseIn(t, ease) : 1 - EaseIn(1 - t, ease);
    }

    private static float EaseIn(float t, EasingType ease)
    {
        switch (ease)
        {
            // Step jumps from 0 to 1 halfway, and any type not listed stays linear.
            case EasingType.Step: return t < 0.5f ? 0 : 1;
            case EasingType.Sine: return 1 - Mathf.Cos(t * Mathf.PI * 0.5f);
            case EasingType.Quadratic: return t * t;
            case EasingType.Cubic: return t * t * t;
            case EasingType.Quartic: return t * t * t * t;
            case EasingType.Quintic: return t * t * t * t * t;
            default: return t;
        }
    }
}
