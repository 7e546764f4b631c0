using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    public class ConsoleTextBox : TextBox
    {
        /// <summary>
        /// The text that turns a setpoint off.
        /// </summary>
        public static string OffText
        {
            get { return DallenorResources.GetICSEnumeration(null, "gBoolean", "BooleanOff_0B"); }
        }
    }
}
