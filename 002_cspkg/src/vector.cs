using System;

/// <summary>
/// Float 3d vector of the logical world. Built from a hundredfold position it takes R as X, S as Y
/// and T as Z. The operator | is the dot product.
/// </summary>
public struct vector
{
    public float X;
    public float Y;
    public float Z;

    public vector(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public vector(HundredfoldIntPosition pos)
    {
        X = pos.R;
        Y = pos.S;
        Z = pos.T;
    }

    public float Size()
    {
        return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
    }

    /// <summary>
    /// Scales the vector to length 1. A vector whose squared length is not above the tolerance is
    /// left unchanged and false is returned.
    /// </summary>
    public bool Normalize(float tolerance = LogicalCore.SMALL_NUMBER)
    {
        float squareSum = X * X + Y * Y + Z * Z;
        if (squareSum > tolerance)
        {
            float scale = 1.0f / (float)Math.Sqrt(squareSum);
            X *= scale;
            Y *= scale;
            Z *= scale;
            return true;
        }
        return false;
    }

    public static vector operator +(vector a, vector b)
    {
        return new vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    }

    public static vector operator -(vector a, vector b)
    {
        return new vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }

    public static vector operator *(vector a, float scale)
    {
        return new vector(a.X * scale, a.Y * scale, a.Z * scale);
    }

    public static float operator |(vector a, vector b)
    {
        return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
    }

    public static bool operator ==(vector a, vector b)
    {
        return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
    }

    public static bool operator !=(vector a, vector b)
    {
        return !(a == b);
    }

    public override bool Equals(object o)
    {
        return o is vector && this == (vector)o;
    }

    public override int GetHashCode()
    {
        return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
    }

    public override string ToString()
    {
        return string.Format("({0}, {1}, {2})", X, Y, Z);
    }
}
