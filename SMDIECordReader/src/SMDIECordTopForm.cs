/*
 * Top form for the SMDI variant that uses a cached SMDI adapter as its remote instrument; the port
 * constructor hands the port straight to the base form.
 */
using Talrelor.DALLENOR.Remote;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Diagnostics;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    public class SMDIECordTopForm : ECordTopForm
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SMDIECordTopForm()
        {
        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="port"></param>
        public SMDIECordTopForm(int port)
            : base(port)
        {
        }

        protected override void CreateRemoteInstrument()
        {
            // The adapter is looked up by the instrument type from the current identity info and
            // stored in iRemoteSM.
            this.iRemoteSM = Globals.GetRemoteInstrument<CachedRemoteSMDIAdapter>(Identity.Info().InstrumentType);
           
        }
    }
}
