/*
 * Small 2D geometry helpers. Line2 stores a line as A*x + B*y + C = 0 from two points on it, and
 * IntersectionPoint solves two such lines with Cramer's rule.
 */
using System;
using UnityEngine;

public class GameUtils
{
    public struct Line2
    {
        public float A;
        public float B;
        public float C;

        public Line2(Vector2 pA, Vector2 pB)
        {
            A = pB.y - pA.y;
            B = pA.x - pB.x;
            C = pB.x * pA.y - pA.x * pB.y;
        }
    }

    /// <summary>
    /// Keeps only the axis with the larger magnitude, e.g. (3, -5, 1) becomes (0, -5, 1); on a tie
    /// x is zeroed.
    /// </summary>
    public static Vector3 AlignPosition(Vector3 position)
    {
        if (Math.Abs(position.x) > Math.Abs(position.y))
        {
            position.y = 0;
        }
        else
        {
            position.x = 0;
        }
        return position;
    }

    public static Vector2 IntersectionPoint(Line2 k, Line2 l)
    {
        // For parallel lines the denominator is zero, so the float division gives infinite or NaN
        // components.
        var denominator = k.A * l.B - l.A * k.B;
        var numeratorX = -k.C * l.B + l.C * k.B;
        var numeratorY = -k.A * l.C + l.A * k.C;
        var x = numeratorX / denominator;
        var y = numeratorY / denominator;
        return new Vector2(x, y);
    }
}
