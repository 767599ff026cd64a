using UnityEngine;

/// <summary>
/// a class i made that most of my math functions go in.
/// </summary>
public class MathLibrary
{
    /// <summary>
    /// Multiply radians by this to get degrees
    /// </summary>
    public const float RadToDeg = 57.295776f;
    /// <summary>
    /// Multiply degrees by this to get radians
    /// </summary>
    public const float DegToRad = 0.017453292f;

    /// <summary>
    /// Give It a Vector2 to get its Magnitude
    /// </summary>
    /// <param name="inVec">The Vector2</param>
    /// <returns>The Magnitude</returns>
    public static float VectorMagnitude(Vector2 inVec) {
        return Mathf.Sqrt(inVec.x*inVec.x + inVec.y*inVec.y);
    }

    /// <summary>
    /// Same as Vector2 but for Vector3
    /// </summary>
    /// <param name="inVec">The Vector3</param>
    /// <returns>The Magnitude</returns>
    public static float VectorMagnitude(Vector3 inVec) {
        return Mathf.Sqrt(inVec.x*inVec.x + inVec.y*inVec.y + inVec.z*inVec.z);
    }

    // A.B 
    /// <summary>
    /// Vector 2 Dot Product Without the Angle Difference Multiplier
    /// </summary>
    /// <param name="a">Vector2 A</param>
    /// <param name="b">Vector2 B</param>
    /// <returns>Float. If a and b are normalized, it will be between -1 and 1</returns>
    public static float DotProductWithoutDiffAngle(Vector2 a, Vector2 b) {
        return a.x*b.x + a.y*b.y;
    }

    /// <summary>
    /// Vector3 Dot Product Without the Angle Difference Multiplier
    /// </summary>
    /// <param name="a">Vector3 A</param>
    /// <param name="b">Vector3 B</param>
    /// <returns>Float. If a and b are normalized, it will be between -1 and 1</returns>
    public static float DotProductWithoutDiffAngle(Vector3 a, Vector3 b) {
        return a.x*b.x + a.y*b.y + a.z*b.z;
    }
    /// <summary>
    /// Angle Between two Vectors
    /// </summary>
    /// <param name="a">Vector2 A</param>
    /// <param name="b">Vector2 B</param>
    /// <returns>Angle</returns>
    public static float AngleBetweenVectors(Vector2 a, Vector2 b) {
        float dot = DotProductWithoutDiffAngle(a, b);
        float aMag = VectorMagnitude(a), bMag = VectorMagnitude(b);
        // No guard for zero-length vectors; a zero magnitude divides by 0 and Acos returns NaN.
        // Result is in degrees, 0 to 180.
        return Mathf.Acos(Mathf.Clamp(dot / (aMag*bMag), -1f, 1f)) * RadToDeg;
    }
    /// <summary>
    /// Angle Between 2 Vectors (V3)
    /// </summary>
    /// <param name="a">Vector3 A</param>
    /// <param name="b">Vector3 B</param>
    /// <returns>Angle</returns>
    public static float AngleBetweenVectors(Vector3 a, Vector3 b) {
        float dot = DotProductWithoutDiffAngle(a, b);
        float aMag = VectorMagnitude(a), bMag = VectorMagnitude(b);
        return Mathf.Acos(Mathf.Clamp(dot / (aMag*bMag), -1f, 1f)) * RadToDeg;
    }

    public static Vector2 ReflectVectorAcrossNormal(Vector2 inVec, Vector2 normal) {
        float dot = DotProductWithoutDiffAngle(inVec, normal);
        // Correct reflection only when normal has unit length; otherwise the result is scaled
        // wrongly.
        return inVec - 2*dot*normal;
    }

    public static Vector3 ReflectVectorAcrossNormal(Vector3 inVec, Vector3 normal) {
        float dot = DotProductWithoutDiffAngle(inVec, normal);
        return inVec - 2*dot*normal;
    }

    public static Vector2 VectorRotation2D(Vector2 inVec, float theta) {
        // theta is in radians; positive values rotate counter-clockwise. Multiply degrees by
        // DegToRad first.
        return new Vector2(inVec.x*Mathf.Cos(theta) - inVec.y*Mathf.Sin(theta), inVec.x*Mathf.Sin(theta) + inVec.y*Mathf.Cos(theta));
    }
}
