/*
 * Reader variant whose column form is the SMDI top form, opened on the stored port.
 */
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Diagnostics;

namespace Talrelor.DALLENOR
{
    public class SMDIECordReader : ECordReader
    {
        protected override void LoadColumnForms()
        {
            ecordTopForm = new SMDIECordTopForm(comPort);
        }
    }
}
