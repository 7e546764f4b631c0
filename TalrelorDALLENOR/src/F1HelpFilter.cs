/*
 * Keeps one process-wide help context and shows it whenever F1 is pressed. SetHelpID stores the
 * owning control, help file, topic and an optional parent file in static fields. On its first call
 * only, it also registers a message filter with the application. From then on, every F1 key-down
 * in the message loop reaches ShowContextHelp, which opens the current file at the current topic.
 * SetDefaultHelpID falls back to the stored parent file, and GetHelpID with SetPreviousHelpID lets
 * a caller save the context and put it back.
 */
using System;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// F1 help of the console: the help file and topic of the form in front, shown when F1 is
    /// pressed anywhere in the program.
    /// </summary>
    public static class F1HelpFilter
    {
        private const int WM_KEYDOWN = 0x100;

        private static Control owner;
        private static string helpFile;
        private static string keyword;
        private static string parentHelpFile;
        /// <summary>
        /// Set by the first SetHelpID so that only one filter is ever added. Without it, each call
        /// would add another filter.
        /// </summary>
        private static bool installed;

        public static void SetHelpID(Control control, string file, string topic)
        {
            // Passes null as the parent file. A later SetDefaultHelpID then leaves helpFile null,
            // and F1 does nothing.
            SetHelpID(control, file, topic, null);
        }

        public static void SetHelpID(Control control, string file, string topic, string parentFile)
        {
            owner = control;
            helpFile = file;
            keyword = topic;
            parentHelpFile = parentFile;
            if (!installed)
            {
                installed = true;
                Application.AddMessageFilter(new F1Filter());
            }
        }

        /// <summary>
        /// Back to the console's own help, with no topic.
        /// </summary>
        public static void SetDefaultHelpID()
        {
            owner = null;
            helpFile = parentHelpFile;
            keyword = null;
        }

        public static void GetHelpID(ref string file, ref string topic)
        {
            file = helpFile;
            topic = keyword;
        }

        public static void SetPreviousHelpID(string file, string topic)
        {
            // Changes only the file and the topic. The owner control and the parent file stay as
            // they were last set.
            helpFile = file;
            keyword = topic;
        }

        public static void ShowContextHelp()
        {
            // A null or empty file makes F1 do nothing. One way this happens is SetDefaultHelpID
            // called with no parent file.
            if (string.IsNullOrEmpty(helpFile))
                return;
            try
            {
                Help.ShowHelp(owner, helpFile, HelpNavigator.Topic, keyword);
            }
            catch (Exception e)
            {
                // Failures from the help viewer go to TraceLog.WriteException. They are not thrown
                // into the message loop that called the filter.
                TraceLog.WriteException(e, "No help viewer for " + helpFile);
            }
        }

        private class F1Filter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                // For WM_KEYDOWN, WParam carries the virtual-key code, which is compared here with
                // Keys.F1.
                if (m.Msg == WM_KEYDOWN && (Keys)(int)m.WParam == Keys.F1)
                {
                    ShowContextHelp();
                    // Returning true removes the message, so the focused control never receives
                    // this F1 key-down.
                    return true;
                }
                return false;
            }
        }
    }
}
