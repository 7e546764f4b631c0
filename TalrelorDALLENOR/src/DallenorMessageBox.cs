using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The message box of the console: a standard MessageBox with the icon of the message type.
    /// The buttons are those of the MessageBoxButtons argument. The numButtons argument of some
    /// overloads sized the maker's own box to its buttons and is not needed here; the help file
    /// and keyword are accepted but not shown, as there is no help viewer.
    /// </summary>
    public static class DallenorMessageBox
    {
        public enum MessageType
        {
            Error,
            Warning,
            Question,
            Information
        }

        /// <summary>
        /// Button counts for the numButtons argument.
        /// </summary>
        public static class NUM_BUTTONS
        {
            public const int ONE = 1;
            public const int TWO = 2;
            public const int THREE = 3;
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageType type)
        {
            return MessageBox.Show(text, caption, buttons, GetIcon(type));
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageType type, string helpFile, string helpKeyword)
        {
            return Show(text, caption, buttons, type);
        }

        public static DialogResult Show(int numButtons, string text, string caption, MessageBoxButtons buttons, MessageType type)
        {
            return Show(text, caption, buttons, type);
        }

        public static DialogResult Show(int numButtons, string text, string caption, MessageBoxButtons buttons, MessageType type, string helpFile, string helpKeyword)
        {
            return Show(text, caption, buttons, type);
        }

        private static MessageBoxIcon GetIcon(MessageType type)
        {
            switch (type)
            {
                case MessageType.Error:
                    return MessageBoxIcon.Error;
                case MessageType.Warning:
                    return MessageBoxIcon.Warning;
                case MessageType.Question:
                    return MessageBoxIcon.Question;
                default:
                    return MessageBoxIcon.Information;
            }
        }
    }
}
