/*
 * Returns the message prefixed by the severity's enum name in square brackets and one space.
 */
using MFireDLL;

namespace TestApp.Util
{
    public static class LogFormatter
    {
        public static string Format(LogSeverityLevel level, string message)
        {
            return string.Format("[{0}] {1}", level, message);
        }
    }
}
