using UnityEngine;

/// <summary>
/// Shared math helpers and scratch values. The m-prefixed fields are scratch storage that callers
/// overwrite freely, so no value is kept between uses.
/// </summary>
public static class CalcManager
{
    public static readonly Vector3 mVector3Zero = Vector3.zero;
    public static Vector3 mCalcVector3;
    public static float mCalcFloat;
    public static int mCalcInt;

    /// <summary>
    /// 確率判定: true with a chance of _per percent
    /// </summary>
    public static bool IsPerCheck(int _per)
    {
        return Random.Range(0, 100) < _per;
    }

    /// <summary>
    /// 2点間の距離
    /// </summary>
    public static float Length(Vector3 _a, Vector3 _b)
    {
        return (_a - _b).magnitude;
    }

    public static float LimitValue(float _value, float _min, float _max)
    {
        return Mathf.Clamp(_value, _min, _max);
    }

    /// <summary>
    /// Signed angle in degrees (-180..180) from _a to _b as seen from _origin, positive when
    /// Cross(a, b) points along _axis (as Vector3.SignedAngle).
    /// </summary>
    public static float Rot(Vector3 _origin, Vector3 _a, Vector3 _b, Vector3 _axis)
    {
        Vector3 a = _a - _origin;
        Vector3 b = _b - _origin;
        float angle = Vector3.Angle(a, b);
        return Vector3.Dot(_axis, Vector3.Cross(a, b)) < 0f ? -angle : angle;
    }

    /// <summary>
    /// The start velocity that carries a body from _from to _to in _time seconds; with _isGravity the
    /// pull of _gravityY (e.g. Physics.gravity.y) on the way is made up for.
    /// </summary>
    public static Vector3 GetVelocityPositionVec(Vector3 _from, Vector3 _to, float _time, float _gravityY, bool _isGravity)
    {
        Vector3 vec = (_to - _from) / _time;
        if (_isGravity)
        {
            vec.y -= 0.5f * _gravityY * _time;
        }
        return vec;
    }
}
