using UnityEngine;

/// <summary>
/// Geometry helpers over Vector3.
/// </summary>
public static class Math3d
{
    /// <summary>
    /// Distance of point from the plane through planePoint with the given unit normal: positive on
    /// the side the normal points to, negative behind it.
    /// </summary>
    public static float SignedDistancePlanePoint(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
    {
        return Vector3.Dot(planeNormal, point - planePoint);
    }
}
