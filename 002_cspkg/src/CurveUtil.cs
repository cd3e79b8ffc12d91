/*
 * Evaluates positions and tangents of quadratic and cubic Bézier curves and of a Catmull-Rom
 * spline through a point array, and draws each as editor gizmos. Each Interp maps a parameter t
 * from 0 to 1 to a point, and the matching Velocity returns the derivative of that same
 * polynomial. Each GizmoDraw samples Interp at 21 evenly spaced parameters to draw the curve as 20
 * line segments, then draws the Velocity vector starting from the curve point at t.
 */
using UnityEngine;

public static class QuadBez
{
    /// <summary>
    /// Bernstein form with u = 1 - t: t = 0 gives st and t = 1 gives en, while ctrl pulls the curve
    /// without lying on it; at t = 0.5 the result is 0.25*st + 0.5*ctrl + 0.25*en.
    /// </summary>
    public static Vector3 Interp(Vector3 st, Vector3 en, Vector3 ctrl, float t) {
        float u = 1.0f - t;
        return u*u*st + 2.0f*u*t*ctrl + t*t*en;
    }

    /// <summary>
    /// Derivative of Interp with respect to t, expanded as a linear polynomial in t; at t = 0 it
    /// equals 2*(ctrl - st), so the tangent leaves st heading toward ctrl.
    /// </summary>
    public static Vector3 Velocity(Vector3 st, Vector3 en, Vector3 ctrl, float t) {
        return (2.0f*st - 4.0f*ctrl + 2.0f*en)*t + 2.0f*ctrl - 2.0f*st;
    }
    
    public static void GizmoDraw(Vector3 st, Vector3 en, Vector3 ctrl, float t) {
        // Red lines show the control polygon, white lines the sampled curve, and the blue line the
        // tangent at t.
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl);
        Gizmos.DrawLine(ctrl, en);
        
        Gizmos.color = Color.white;
        Vector3 prev = st;
        for( int i=1;i<=20;i+=1) {
            float s = i/20.0f;
            Vector3 x = Interp(st, en, ctrl, s);
            Gizmos.DrawLine(x, prev);
            prev = x;
        }
        
        Gizmos.color = Color.blue;
        Vector3 y = Interp(st, en, ctrl, t);
        Gizmos.DrawLine(y, y + Velocity(st,en,ctrl, t));
    }
}

public static class CubicBez
{
    /// <summary>
    /// Cubic Bernstein form: the curve starts at st heading toward ctrl1 and ends at en arriving
    /// from ctrl2, and in general neither control point lies on the curve.
    /// </summary>
    public static Vector3 Interp(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t) {
        float u = 1.0f - t;
        return u*u*u*st + 3.0f*u*u*t*ctrl1 + 3.0f*u*t*t*ctrl2 + t*t*t*en;
    }
    
    public static Vector3 Velocity(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t) {
        return (-3.0f*st + 9.0f*ctrl1 - 9.0f*ctrl2 + 3.0f*en)*t*t
            + (6.0f*st - 12.0f*ctrl1 + 6.0f*ctrl2)*t
                // the derivative of a cubic is a quadratic polynomial
            + -3.0f*st + 3.0f*ctrl1;
    }
    
    public static void GizmoDraw(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t) {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl1);
        Gizmos.DrawLine(ctrl2, en);
        
        Gizmos.color = Color.white;
        Vector3 prev = st;
        for( int i=1;i<=20;i+=1) {
            float s = i/20.0f;
            Vector3 x = Interp(st, en, ctrl1, ctrl2, s);
            Gizmos.DrawLine(x, prev);
            prev = x;
        }
        
        Gizmos.color = Color.blue;
        Vector3 y = Interp(st, en, ctrl1, ctrl2, t);
        Gizmos.DrawLine(y, y + Velocity(st,en,ctrl1,ctrl2, t));
    }
}

public static class CRSpline 
{
    /// <summary>
    /// Uniform Catmull-Rom: pts needs at least four entries, which give Length - 3 sections, and
    /// the curve passes through pts[1] to pts[Length - 2] while the first and last points only
    /// shape the ends. t is split evenly across sections, so 6 points give 3 sections and t = 0.5
    /// selects section 1 with local u = 0.5; the Min keeps t = 1 in the last section with u = 1
    /// instead of indexing past the array.
    /// </summary>
    public static Vector3 Interp( Vector3[] pts, float t ) {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min( Mathf.FloorToInt( t * (float) numSections ), numSections - 1 );
        float u = t * (float) numSections - (float) currPt;
        
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        
        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b
            );
    }
    
    /// <summary>
    /// Remaps t by accumulated straight-line distance between consecutive points, so that equal
    /// steps in t cover distance in proportion to chord length rather than one equal share per
    /// section.
    /// </summary>
    public static Vector3 InterpConstantSpeed(Vector3[] pts, float t) {
        int numSections = pts.Length -3;
        
        // determine lengths along each control point, which we use
        // to pick a new 't' based on current 't'
        float totalLen = 0;
        // ptPos[i] holds the distance from pts[i] to pts[i + 1], and totalLen sums all of these
        // legs, including the first and last.
        float[] ptPos = new float[pts.Length - 1];
        for (int i=0; i < pts.Length - 1; i++) {
            float l = (pts[i+1] - pts[i]).magnitude;
            ptPos[i] = l;
            totalLen += l;
        }
        
        // 'u' will be real t along current sub-segment (0->1)
        int currPt = 1;
        float progLen = 0;
        double u = 0;
        do {
            double currT = progLen / totalLen;
            double nextT = (progLen + ptPos[currPt]) / totalLen;
            u = (t - currT) / (nextT - currT);
            if (u<0 || u>1) {
                // keep moving until we find the segment that contains 't'
                progLen += ptPos[currPt];
                currPt += 1;
            } else break;
            
        } while(currPt < numSections + 1);
        
        // Clamping keeps d = pts[currPt + 2] inside the array when the loop ends without finding a
        // section, and Clamp01 keeps u within that section.
        currPt = Mathf.Min(currPt, numSections);
        u = Mathf.Clamp01((float)u);
        
        Vector3 a = pts[currPt-1];
        Vector3 b = pts[currPt];
        Vector3 c = pts[currPt+1];
        Vector3 d = pts[currPt+2];

        return .5f * (
            (-a + 3f * b - 3f * c + d) * (float)(u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (float)(u * u)
            + (-a + c) * (float)u
            + 2f * b
        );
    }
    
    /// <summary>
    /// Derivative of the Interp polynomial with respect to the local section parameter u, not with
    /// respect to t, so the result is not scaled by the section count.
    /// </summary>
    public static Vector3 Velocity( Vector3[] pts, float t ) {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min( Mathf.FloorToInt( t * (float) numSections ), numSections - 1 );
        float u = t * (float) numSections - (float) currPt;
        
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u)
            + (2f * a - 5f * b + 4f * c - d) * u + .5f * c - .5f * a;
    }

    public static void GizmoDraw( Vector3[] pts, float t ) {
        Gizmos.color = Color.white;
        
        // draw curve segments
        Vector3 prev = Interp( pts, 0 );
        for( int i=1;i<=20;i+=1) {
            float s = i/20.0f;
            Vector3 x = Interp(pts, s);
            Gizmos.DrawLine(x, prev);
            prev = x;
        }
        
        // draw velocity for current point
        Gizmos.color = Color.blue;
        Vector3 pt = Interp(pts,t);
        Gizmos.DrawLine(pt, pt + Velocity(pts,t));
    }
}
