using System;
using System.Globalization;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// What the sample manager's console pages share: their help file and the compatibility
    /// view of a server's sample manager.
    /// </summary>
    public static class SMGlobals
    {
        public static string HelpFile
        {
            get { return Identity.Info().HelpFile + ".chm"; }
        }

        /// <summary>
        /// The sample manager of that name on the connected server, seen through the newest
        /// contract the server offers.
        /// </summary>
        public static SMCompat Compat(string instrumentName)
        {
            return new SMCompat(Globals.Remote.GetRemoteInterface(instrumentName));
        }

        public static bool IsServer160(bool assumeOnError, string instrumentName)
        {
            return IsServer(1.60, assumeOnError, instrumentName);
        }

        public static bool IsServer171(bool assumeOnError, string instrumentName)
        {
            return IsServer(1.71, assumeOnError, instrumentName);
        }

        private static bool IsServer(double version, bool assumeOnError, string instrumentName)
        {
            try
            {
                return double.Parse(Compat(instrumentName).ServerVersion, CultureInfo.InvariantCulture) >= version;
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e, "Server version of " + instrumentName);
                return assumeOnError;
            }
        }

        /// <summary>
        /// Stops the flow of the system's pumps.
        /// </summary>
        public static void StopPump()
        {
            Globals.StopFlow_click(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A server's sample manager, whatever version its server is. The contracts tell the version:
    /// IRemoteSM3 came with server 1.71 and IRemoteSM2 with 1.60; this console knows 1.71.
    /// </summary>
    public class SMCompat
    {
        public const string CurrentVersion = "1.71";

        private readonly IInstrumentBase remote;

        public SMCompat(IInstrumentBase remote)
        {
            this.remote = remote;
        }

        private IRemoteSM3 SM3
        {
            get { return (IRemoteSM3)remote; }
        }

        public string ClientVersion
        {
            get { return CurrentVersion; }
        }

        public string ServerVersion
        {
            get { return remote is IRemoteSM3 ? "1.71" : remote is IRemoteSM2 ? "1.60" : "1.50"; }
        }

        public bool HasSampleHeaterCooler { get { return SM3.HasSampleHeaterCooler; } }
        public float MinSampleTemp { get { return SM3.MinSampleTemp; } }
        public float MaxSampleTemp { get { return SM3.MaxSampleTemp; } }

        public void ChangeSeal()
        {
            SM3.ChangeSeal();
        }

        public void SetSampleSyringeValvePosition(ServerLibEnum.SampleSyringeValvePosition position)
        {
            SM3.SetSampleSyringeValvePosition(position);
        }

        public void SetInjectValvePosition(ServerLibEnum.InjectValvePosition position)
        {
            SM3.SetInjectValvePosition(position);
        }

        public void SetColumnModuleSelection(ServerLibEnum.ColumnModuleType columnModule)
        {
            SM3.SetColumnModuleSelection(columnModule);
        }

        public bool NeedleSealReadinessTest()
        {
            return SM3.NeedleSealReadinessTest();
        }

        public bool GetNeedleSealReadinessResults(out string resultsXml)
        {
            return SM3.GetNeedleSealReadinessResults(out resultsXml);
        }
    }
}
