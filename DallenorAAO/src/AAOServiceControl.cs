/*
 * Manages the local Dallenor AAO Service through one shared static ServiceController: it reports
 * whether the service is running and sends it custom command codes. Sending a command first calls
 * AAORegManager.SetSendCmdKey, then issues the code. The caller can then optionally poll
 * AAORegManager.CmdKeysSynced until it turns true or a timeout passes.
 */
using System;
using System.ServiceProcess;
using System.Diagnostics;
using System.Threading;

namespace Talrelor.DALLENOR
{
    public class AAOServiceControl
    {
        public const string AAO_SERVICE_NAME = "Dallenor AAO Service";
        static ServiceController svcController = new ServiceController(AAOServiceControl.AAO_SERVICE_NAME, System.Environment.MachineName);

        static public bool IsRunning
        {
            get
            {
                try
                {
                    // The controller keeps the status it read first until it is refreshed.
                    svcController.Refresh();
                    ServiceControllerStatus status = svcController.Status;
                    // Any status other than Stopped counts as running, including pending and
                    // paused states.
                    return (status != ServiceControllerStatus.Stopped);
                }
                catch
                {
                    // Any failure while reading the status, such as the service not being
                    // installed, is reported as not running.
                    return false;
                }
            }
        }

        /// <summary>
        /// Polls once a second after sending SET_STATUS, so it gives up after roughly 16 seconds.
        /// </summary>
        static public bool GetIsResponding()
        {
            SendCommand(SvcCmd.SET_STATUS);
            
            Stopwatch sw = new Stopwatch();
            sw.Start();
            while (!AAORegManager.CmdKeysSynced)
            {
                Thread.Sleep(1000);
                if (sw.ElapsedMilliseconds > 15000)
                {
                    return false;
                }
            }

            return true;
        }

        static public bool SendCommand(SvcCmd cmd)
        {
            // A wait of -1 returns true as soon as the command is issued, without polling.
            return SendCommand(cmd, -1);
        }

        static public bool SendCommand(SvcCmd cmd, int waitTimeInSeconds)
        {
            try
            {
                AAORegManager.SetSendCmdKey();
                svcController.ExecuteCommand((int)cmd);

                if (waitTimeInSeconds <= 0)
                {
                    return true;
                }

                Stopwatch sw = new Stopwatch();
                sw.Start();
                while (!AAORegManager.CmdKeysSynced)
                {
                    // With waitTimeInSeconds 5, this returns false once more than 5000 ms pass,
                    // polling about every 490 ms.
                    if (sw.ElapsedMilliseconds > waitTimeInSeconds * 1000)
                    {
                        return false;
                    }
                    Thread.Sleep(490);
                }

                string message = "CmdKeysSynced in " + sw.Elapsed;
                TraceLog.Write(TraceLevel.Error, message, "Logon");
                return true;
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex);
                // Failures from setting the key or executing the command are logged and become
                // false.
                return false;
            }
        }
    }
}
