/*
 * Static helpers that format a message and send it to Unity's Debug log at error, warning or info
 * level.
 */
using UnityEngine;

namespace TitanUtil
{
    public static class Log
    {
        public static void Error(string format, params object[] args)
        {
            Debug.LogError(Format(format, args));
        }

        public static void Warn(string format, params object[] args)
        {
            Debug.LogWarning(Format(format, args));
        }

        public static void Info(string format, params object[] args)
        {
            Debug.Log(Format(format, args));
        }

        /// <summary>
        /// Without arguments the format is logged as it stands, so braces in a plain message such
        /// as Info("{x}") print literally instead of throwing FormatException.
        /// </summary>
        private static string Format(string format, object[] args)
        {
            return (args == null || args.Length == 0) ? format : string.Format(format, args);
        }
    }
}
