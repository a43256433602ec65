/*
 * Restricts double or int values to an inclusive range; example: Clamp(1.4, 0, 1) returns 1.
 */
using System;

namespace Stop_Automatic_Windows_Update
{
    public static class MathExtensions
    {
        public static double Clamp(double value, double min, double max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
        public static int Clamp(int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }
}
