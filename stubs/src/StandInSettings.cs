// The settings files of the stand-ins (aaohost.settings, smdevice.settings): key=value lines,
// a line starting with # is a comment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs
{
    internal static class StandInSettings
    {
        /// <summary>
        /// The file the environment variable names, else the default file beside this assembly.
        /// </summary>
        public static string FilePath(string variable, string defaultName)
        {
            string file = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(file) ? Path.Combine(Path.GetDirectoryName(typeof(StandInSettings).Assembly.Location), defaultName) : file;
        }

        /// <summary>
        /// The key=value lines of the file, in order; a key may come more than once.
        /// </summary>
        public static List<KeyValuePair<string, string>> Read(string file)
        {
            return File.ReadAllLines(file)
                .Where(l => !l.TrimStart().StartsWith("#") && l.Contains("="))
                .Select(l => new KeyValuePair<string, string>(l.Substring(0, l.IndexOf('=')).Trim(), l.Substring(l.IndexOf('=') + 1).Trim()))
                .ToList();
        }
    }
}
