/*
 * Stands in for the rugged reader SDK's logger (RFID.Logging.Log): writes each entry at or above
 * LogLevel to standard error.
 */
using System;

namespace RFID.Logging
{
    public static class Log
    {
        public enum LogLevels { None, Error, Full }
        public enum LogType { Error, Message }

        public static LogLevels LogLevel = LogLevels.Error;

        public static void Write(string text, LogType type)
        {
            if (LogLevel == LogLevels.Full || (type == LogType.Error && LogLevel == LogLevels.Error))
                Console.Error.WriteLine("RFID " + type + ": " + text);
        }
    }
}
