/*
 * Helpers used by the forms: filling empty text boxes with a default, parsing minute values, and
 * turning minutes into an hours:minutes:seconds string.
 */
using System;
using System.Windows.Forms;

namespace TestApp
{
    public static class CommonFunctions
    {
        public static void PrefillBoxOnNullOrEmpty(TextBox txt, string defaultValue)
        {
            // Text that is only whitespace counts as filled and is kept.
            if (string.IsNullOrEmpty(txt.Text)) txt.Text = defaultValue;
        }

        public static double ParseMinutes(string minutesString)
        {
            double totalDoubleMinutes = 0.0;
            // A null or unparsable string makes TryParse fail, so the caller gets an
            // ArgumentException instead of zero.
            if (double.TryParse(minutesString, out totalDoubleMinutes))
            {
                return totalDoubleMinutes;
            }
            else
            {
                throw new ArgumentException("Invalid minutes format, must be a floating point value.");
            }
        }

        public static string ToElapsedTimeString(double totalMinutes)
        {
            return ToElapsedTimeString(totalMinutes, false);
        }

        public static string ToElapsedTimeString(double totalMinutes, bool displayMilliseconds)
        {
            TimeSpan span = TimeSpan.FromMinutes(totalMinutes);
            // Hours come from TotalHours cast to int, so they do not wrap at 24: 1500.5 minutes
            // gives "25:00:30".
            return (((int)span.TotalHours).ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00"));
        }
    }
}
