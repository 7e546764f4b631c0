// Stand-in for the third-party Microsoft.Samples library: the designer's LocalizationFilter
// component (made by the forms and never used afterwards) and AcquityMessageBox, shown here as a
// standard MessageBox with the icon that matches the message type.
using System.ComponentModel;
using System.Windows.Forms;

namespace Microsoft.Samples
{
    /// <summary>A component the form designers create; it has no behaviour.</summary>
    public class LocalizationFilter : Component
    {
    }

    public static class AcquityMessageBox
    {
        public enum MessageType
        {
            Error,
            Warning,
            Question,
            Information
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageType type)
        {
            return MessageBox.Show(text, caption, buttons, Icon(type));
        }

        private static MessageBoxIcon Icon(MessageType type)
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
