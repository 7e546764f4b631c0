using System;
using Talrelor.DALLENOR.Diagnostics;

namespace Talrelor.DALLENOR
{
    static class Program
    {
        /// <summary>
        /// SMDIECordReader.exe [n]: reads the column chip on serial port COMn, or with no
        /// argument the chip of the column of the instrument server's sample manager.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            TraceLog.Initialize("ECordReader.txt", false);
            new SMDIECordReader().Run(args.Length > 0 ? int.Parse(args[0]) : 0);
        }
    }
}
