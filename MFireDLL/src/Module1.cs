using System;

namespace MFireDLL
{
    /// <summary>
    /// C-style math wrappers and values shared by the simulation routines. They are static, so
    /// they are process-wide like NMZ, IMX and IMY.
    /// </summary>
    public static class Module1
    {
        /// <summary>Running sum used by MF2_DTTR.</summary>
        public static double ba;
        /// <summary>MF_LSFAN mode: 0 fits and tabulates the curve, 1 gives the operating point.</summary>
        public static int bh;

        public static double pow(double x, double y) { return Math.Pow(x, y); }
        public static double fabs(double x) { return Math.Abs(x); }
        public static double log(double x) { return Math.Log(x); }
        public static double exp(double x) { return Math.Exp(x); }
        public static double sqrt(double x) { return Math.Sqrt(x); }
        public static double asin(double x) { return Math.Asin(x); }

        /// <summary>Magnitude of an airway number that the code may have negated as a marker.</summary>
        public static int cm(int x) { return Math.Abs(x); }
    }
}
