using System;
using System.Diagnostics;
using System.IO;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The trace file of a program. Each line holds the time, level, category and message.
    /// Without Initialize the lines go to the Trace listeners only.
    /// </summary>
    public static class TraceLog
    {
        public const string ServerCategory = "DallenorServer";

        private static readonly object sync = new object();
        private static string logFile;

        /// <summary>
        /// Opens the named file in the temporary folder; append keeps what earlier runs wrote.
        /// </summary>
        public static void Initialize(string fileName, bool append)
        {
            lock (sync)
            {
                logFile = Path.Combine(Path.GetTempPath(), fileName);
                if (!append)
                {
                    File.WriteAllText(logFile, string.Empty);
                }
            }
        }

        public static void Write(TraceLevel level, string message, string category)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}", DateTime.Now, level, category, message);
            Trace.WriteLine(line);
            lock (sync)
            {
                if (logFile == null)
                {
                    return;
                }
                try
                {
                    File.AppendAllText(logFile, line + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }

        public static void WriteException(Exception e)
        {
            WriteException(e, string.Empty);
        }

        public static void WriteException(string message)
        {
            Write(TraceLevel.Error, message, "Exception");
        }

        public static void WriteException(Exception e, string message)
        {
            Write(TraceLevel.Error, message + " " + e, "Exception");
        }
    }
}
