// Stand-in for the instrument's middle tier (unit conversion), which can't be had here.
using System;

namespace AC_MiddleTierPublic.Conversion
{
    /// <summary>
    /// Converts between a distance along a line and the time a wave needs for it, in SI units
    /// (metres, seconds): time = distance * sqrt(relative permittivity) / c.
    /// </summary>
    public static class UnitConversion
    {
        /// <summary>Speed of light in vacuum, m/s.</summary>
        private const double SpeedOfLight = 299792458.0;

        /// <summary>Seconds a wave needs for <paramref name="distance"/> metres.</summary>
        public static double ConvertDistanceToTimeMKS(double distance, double dielectric)
        {
            CheckDielectric(dielectric);
            // System.Math in full: inside AC_MiddleTierPublic the name Math is the namespace
            // AC_MiddleTierPublic.Math.
            return distance * System.Math.Sqrt(dielectric) / SpeedOfLight;
        }

        /// <summary>Metres a wave covers in <paramref name="time"/> seconds.</summary>
        public static double ConvertTimeToDistanceMKS(double time, double dielectric)
        {
            CheckDielectric(dielectric);
            return time * SpeedOfLight / System.Math.Sqrt(dielectric);
        }

        private static void CheckDielectric(double dielectric)
        {
            if (!(dielectric > 0.0) || double.IsInfinity(dielectric))
            {
                throw new ArgumentOutOfRangeException("dielectric", dielectric,
                    "The relative permittivity must be a positive, finite number.");
            }
        }
    }
}
