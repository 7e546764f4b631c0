using System;
using System.IO;

namespace Talrelor.DALLENOR.LogWriter
{
    /// <summary>
    /// Writes entries into the system log that the console shows: one line each, with the time,
    /// the writer's context, the entry type, the instrument and the text. The log is
    /// DallenorSystemLog.txt in the temporary folder.
    /// </summary>
    public class LogWriter
    {
        private static readonly object sync = new object();
        private readonly string context;

        public LogWriter(string context)
        {
            this.context = context;
        }

        public static string LogFile
        {
            get { return Path.Combine(Path.GetTempPath(), "DallenorSystemLog.txt"); }
        }

        /// <summary>
        /// Appends an entry; line breaks in the text become spaces, so the entry stays one line.
        /// </summary>
        public void Alarm(string alarmType, string instrumentName, string text)
        {
            text = text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}\t{4}", DateTime.Now, context, alarmType, instrumentName, text);
            lock (sync)
            {
                File.AppendAllText(LogFile, line + Environment.NewLine);
            }
        }
    }
}
