using System.Windows.Forms;

namespace Talrelor.DALLENOR.Diagnostics
{
    /// <summary>
    /// The eCord reader: shows the memory chip of a column, read through the instrument or
    /// straight from a serial port. An instrument's reader builds its own top form.
    /// </summary>
    public class ECordReader
    {
        /// <summary>
        /// The number n of the serial port COMn the chip is read from; 0 reads it through the
        /// instrument server.
        /// </summary>
        protected int comPort;
        protected ECordTopForm ecordTopForm;

        /// <summary>
        /// Builds the top form for that port and shows it until it is closed.
        /// </summary>
        public void Run(int port)
        {
            comPort = port;
            LoadColumnForms();
            Application.Run(ecordTopForm);
        }

        protected virtual void LoadColumnForms()
        {
            ecordTopForm = new ECordTopForm(comPort);
        }
    }
}
