/*
 * Converts an arbitrary object to T. A value that already is a T is returned directly. Otherwise
 * short, int, long, float, double, bool and string go through System.Convert, and Vector2, Vector3
 * and Vector4 use Unity's implicit conversions between them. Any exception during conversion, and
 * any unhandled target or source type, yields default(T).
 */
using System;
using UnityEngine;

namespace RAIN.Utility
{
    public class TypeConvert
    {
        public TypeConvert()
        {
        }

        public static T ConvertValue<T>(object aValue)
        {
            if (aValue is T)
            {
                return (T) aValue;
            }

            try
            {
                if (typeof(T) == typeof(short))
                {
                    // Convert parses strings and rounds fractions, so "42" gives 42 and 3.7 gives
                    // 4. Overflow or a bad format throws, which is caught below and yields
                    // default.
                    return (T)((object)Convert.ToInt16(aValue));
                }
                if (typeof(T) == typeof(int))
                {
                    return (T)((object)Convert.ToInt32(aValue));
                }
                if (typeof(T) == typeof(long))
                {
                    return (T)((object)Convert.ToInt64(aValue));
                }
                if (typeof(T) == typeof(float))
                {
                    return (T)((object)Convert.ToSingle(aValue));
                }
                if (typeof(T) == typeof(double))
                {
                    return (T)((object)Convert.ToDouble(aValue));
                }
                if (typeof(T) == typeof(bool))
                {
                    // Numbers convert with nonzero as true. Strings must read true or false, in
                    // any case.
                    return (T)((object)Convert.ToBoolean(aValue));
                }
                if (typeof(T) == typeof(string))
                {
                    return (T)((object)Convert.ToString(aValue));
                }
                if (typeof(T) == typeof(Vector2))
                {
                    if (aValue is Vector2)
                    {
                        return (T)aValue;
                    }
                    if (aValue is Vector3)
                    {
                        var tv = (Vector3) aValue;
                        // Vector3 to Vector2 drops z, so (1, 2, 3) becomes (1, 2).
                        return (T)((object)((Vector2)tv));
                    }
                    if (aValue is Vector4)
                    {
                        var tv = (Vector4) aValue;
                        return (T)((object)((Vector2)tv));
                    }
                }
                else if (typeof(T) == typeof(Vector3))
                {
                    if (aValue is Vector2)
                    {
                        var tv = (Vector2) aValue;
                        // Widening fills the missing components with zero, so (1, 2) becomes (1,
                        // 2, 0).
                        return (T)((object)((Vector3)tv));
                    }
                    if (aValue is Vector3)
                    {
                        return (T)aValue;
                    }
                    if (aValue is Vector4)
                    {
                        var tv = (Vector4) aValue;
                        return (T)((object)((Vector3)tv));
                    }
                }
                else if (typeof(T) == typeof(Vector4))
                {
                    if (aValue is Vector2)
                    {
                        var tv = (Vector2) aValue;
                        return (T)((object)((Vector4)tv));
                    }
                    if (aValue is Vector3)
                    {
                        var tv = (Vector3) aValue;
                        return (T)((object)((Vector4)tv));
                    }
                    if (aValue is Vector4)
                    {
                        return (T)aValue;
                    }
                }
                else if (typeof(T)==typeof(GameObject))
                {
                    // Reaching here means aValue is null or is not a GameObject. The result is
                    // null either way, the second case through the caught InvalidCastException.
                    return (T) aValue;
                }
                else if (typeof(T) == typeof(object))
                {
                    // Every non-null value already returned at the top, so only null reaches here.
                    return (T) aValue;
                }
            }
            catch (Exception)
            {
                return default(T);
            }

            // Vector targets with non-vector sources, and all other target types, end here.
            return default(T);
        }
    }
}
