using UnityEngine;

/// <summary>
/// Hand-written vector helpers; all angles come back in degrees via the factor 57.29578 (180/pi).
/// </summary>
public class Geometry : MonoBehaviour {
    /// <summary>
    /// GetVector R2, this function returns the vector that goes from Position1 to Position2
    /// </summary>
    public static Vector3 GetVector(Vector2 Position1, Vector2 Position2)
    {
        Vector2 Vector = new Vector2();
        Vector = Position2 - Position1;

        return Vector;
    }
    /// <summary>
    /// GetVector R3 this function returns the vector that goes from position 1 to position 2
    /// </summary>
    public static Vector3 GetVector(Vector3 Position1, Vector3 Position2)
    {
        Vector3 Vector = new Vector3();
        Vector = Position2 - Position1;

        return Vector;
    }
    /// <summary>
    /// Returns the middle Point between Position 1 and Position 2 in R2
    /// </summary>
    public static Vector2 GetMiddlePoint(Vector2 Position1 , Vector2 Position2)
    {
        Vector2 MiddlePoint = new Vector2();
        MiddlePoint = (Position2 + Position1) * 0.5F;

        return MiddlePoint;
    }
    /// <summary>
    /// Returns the middle Point between Position 1 and Position 2 in R3
    /// </summary>
    public static Vector3 GetMiddlePoint(Vector3 Position1, Vector3 Position2)
    {
        Vector3 MiddlePoint = new Vector3();
        MiddlePoint = (Position2 + Position1) * 0.5F;

        return MiddlePoint;
    }
    /// <summary>
    /// Returns the Vector normalize in R2
    /// </summary>
    public static Vector2 UnitaryVector(Vector2 Vector)
    {
        // A zero vector has magnitude 0, so each component is divided by zero.
        Vector2 Uni = new Vector2(Vector.x / Vector.magnitude, Vector.y / Vector.magnitude);
        return Uni;
    }
    /// <summary>
    /// Returns the Vector normalize in R3
    /// </summary>
    public static Vector3 UnitaryVector(Vector3 Vector)
    {
        Vector3 Uni = new Vector3(Vector.x / Vector.magnitude, Vector.y / Vector.magnitude, Vector.z / Vector.magnitude);
        return Uni;
    }
    /// <summary>
    /// Returns a vector resized  in R2
    /// </summary>
    public static Vector2 ResizeVector(Vector2 Vector, float Size)
    {
        Vector2 Resized = UnitaryVector(Vector) * Size;
        return Resized;
    }
    /// <summary>
    /// Returns a vector resized in R3
    /// </summary>
    public static Vector3 ResizeVector(Vector3 Vector, float Size)
    {
        Vector3 Resized = UnitaryVector(Vector) * Size;
        return Resized;
    }
    /// <summary>
    /// Return the Scalar product between VectorA and VectorB in R2
    /// </summary>
    public static float ScalarProductR2(Vector2 VectorA, Vector2 VectorB)
    {
        float Sp = (VectorA.x * VectorB.x) + (VectorA.y * VectorB.y);
        return Sp;
    }
    /// <summary>
    /// Return the Scalar product between VectorA and VectorB in R3
    /// </summary>
    public static float ScalarProductR3(Vector3 VectorA, Vector3 VectorB )
    {
        float Sp = (VectorA.x * VectorB.x) + (VectorA.y * VectorB.y) + (VectorA.z * VectorB.z);
        return Sp;
    }
    /// <summary>
    /// Returns the angle of a Vector respect of X[1, 0]  in R2 
    /// </summary>
    public static float GetAngleRespectXR2(Vector2 Vector)
    {
        // Acos returns 0 to 180 degrees, so the sign of the angle is lost; e.g. (0,1) and (0,-1)
        // both give 90.
        float Angle = Mathf.Acos(Vector.x / Vector.magnitude) * Mathf.Rad2Deg;

        return Angle;
    }
    /// <summary>
    /// Returns the angle of a Vector respect of X[1,0,0] in R3
    /// </summary>
    public static float GetAngleRespectXR3(Vector3 Vector)
    {
        float Angle = Mathf.Acos(Vector.x / Vector.magnitude) * Mathf.Rad2Deg;

        return Angle;
    }
    /// <summary>
    /// Returns the angle of a Vector respect of Y[0,1] in R2 
    /// </summary>
    public static float GetAngleRespectYR2(Vector2 Vector)
    {
        float Angle = Mathf.Acos(Vector.y / Vector.magnitude) * Mathf.Rad2Deg;

        return Angle;
    }
    /// <summary>
    /// Returns the angle of a Vector respect of Y[0,1,0] in R3
    /// </summary>
    public static float GetAngleRespectYR3(Vector3 Vector)
    {
        float Angle = Mathf.Acos(Vector.y / Vector.magnitude) * Mathf.Rad2Deg;

        return Angle;
    }
    /// <summary>
    /// Returns the angle of a Vector respect of Z[0,0,1] in R3
    /// </summary>
    public static float GetAngleRespectZR3(Vector3 Vector)
    {
        float Angle = Mathf.Acos(Vector.z / Vector.magnitude) * Mathf.Rad2Deg;

        return Angle;
    }
    /// <summary>
    /// Returns the angle in degree between two vectors in R2
    /// </summary>
    public static float AngleBetweenVectorsR2(Vector2 VectorA, Vector2 VectorB)
    {
        // The Vector2 arguments are widened to Vector3 with z = 0, so this gives the same result
        // as the 2D product.
        float SP = ScalarProductR3(VectorA, VectorB);

        // Float rounding can push the ratio slightly past 1 or -1 for parallel vectors, where Acos
        // yields NaN.
        float Angle = Mathf.Acos(SP / (VectorA.magnitude * VectorB.magnitude)) * Mathf.Rad2Deg;

        return Angle;
    }
    /// <summary>
    /// Returns the angle in degree between two vectors in R3
    /// </summary>
    public static float AngleBetweenVectorsR3(Vector3 VectorA, Vector3 VectorB)
    {
        float SP = ScalarProductR3(VectorA, VectorB);

        float Angle = Mathf.Acos(SP / (VectorA.magnitude * VectorB.magnitude)) * Mathf.Rad2Deg;

        return Angle;
    }
    /// <summary>
    /// Returns a vector that represents the projection of VectorA in VectorB in R2
    /// </summary>
    public static Vector2 ProjectionVectorAInVectorB(Vector2 VectorA, Vector2 VectorB)
    {
        // Length of VectorA along the direction of VectorB; e.g. A=(3,4), B=(2,0) gives 3 and a
        // projection of (3,0).
        float A = ScalarProductR2(VectorA, UnitaryVector(VectorB));

        Vector2 B = UnitaryVector(VectorB) * A;

        return B;
    }
    /// <summary>
    /// Returns a vector that represents the projection of VectorA in VectorB in R3
    /// </summary>
    public static Vector3 ProjectionVectorAInVectorB(Vector3 VectorA, Vector3 VectorB)
    {
        float A = ScalarProductR3(VectorA, UnitaryVector(VectorB));

        Vector3 B = UnitaryVector(VectorB) * A;

        return B;
    }
    /// <summary>
    /// Returns the point that is most near to the point in the line R2
    /// </summary>
    public static Vector2 NearPointInLine(Vector2 PositionA, Vector2 PositionB, Vector2 PositionC)
    {
        // Projects C onto the infinite line through A and B, not the segment; A and B must differ.
        Vector2 Projection = new Vector2();

        Vector2 Vc = GetVector(PositionA, PositionC);

        Vector2 Vb = GetVector(PositionA, PositionB);

        Vector2 RealPoint = new Vector2();

        Projection = ProjectionVectorAInVectorB(Vc, Vb);

        RealPoint = Projection + PositionA;

        return RealPoint;
    }
    /// <summary>
    /// Returns the point that is most near to the point in the line R3
    /// </summary>
    public static Vector3 NearPointInLine(Vector3 PositionA, Vector3 PositionB, Vector3 PositionC)
    {
        Vector3 Projection = new Vector3();

        Vector3 Vc = GetVector(PositionA, PositionC);

        Vector3 Vb = GetVector(PositionA, PositionB);

        Vector3 RealPoint = new Vector3();

        Projection = ProjectionVectorAInVectorB(Vc, Vb);

        RealPoint = Projection + PositionA;

        return RealPoint;
    }
    /// <summary>
    /// Returns the distance between a point and a line.
    /// </summary>
    public static float DistancePointToLine(Vector3 PositionA, Vector3 PositionB, Vector3 PositionC)
    {
        // Distance from C to the line through A and B; e.g. A=(0,0,0), B=(1,0,0), C=(2,3,0) gives
        // 3.
        Vector3 Vector = NearPointInLine(PositionA, PositionB, PositionC);

        Vector3 Dif = new Vector3();

        Dif = GetVector(Vector, PositionC);

        float Mag = Dif.magnitude;

        return Mag;
    }
}
