using System;
using Talrelor.DALLENOR.IInstrumentSystem;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

using AAOLib;
using SampleStatusServerLib;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Resamples spectra onto an evenly spaced x axis by straight-line interpolation.
    /// </summary>
    public static class Linear
    {
        public static void LineariseDatasetNoFluxPreserve(float[] wavelengths, float[] data, int numPoints, float delta, ref float[] output)
        {
            //  All datasets must have uniformly spaced x readings. The actual values
            // can be different of course.	This determines the spacing and number
            // points of the linearised data points
            // in order with the make the whole dataset contiguous.
            float range = wavelengths[numPoints - 1] - wavelengths[0];
            // The cast truncates, so the last output point never passes the final wavelength.
            // Example: 200 to 210 with delta 0.5 gives 10 / 0.5 + 1 = 21 points.
            int outColumns = (int)(range / delta) + 1;


            output = new float[outColumns];
            // The first output sits exactly on wavelengths[0], so its value is copied unchanged.
            output[0] = data[0];

            for (int outCol = 1; outCol < outColumns; outCol++)
            {
                // Example: first wavelength 200, delta 0.5, outCol 3 gives 201.5.
                float point = wavelengths[0] + delta * outCol;

                // NB This special case is important. Using the interpolation
                // below can cause significant errors.
                if (outCol < numPoints && point == wavelengths[outCol])
                    output[outCol] = data[outCol];
                else
                    output[outCol] = InterpolateOrdinateFloat(wavelengths, data, numPoints, point, (outCol == 1));
            }
        }


        /// <summary>
        /// Carries the search position between calls, so each lookup starts near the last one. It
        /// is shared by all callers of this class.
        /// </summary>
        private static long staticIndex;
        private static float InterpolateOrdinateFloat(float[] wavelengths, float[] data, int numPoints, float point, bool firstTime)
        {
            float range = wavelengths[numPoints - 1] - wavelengths[0];
            if (firstTime)
                // Better estimate of first x location leads to a more efficient search
                staticIndex = (long)(((point - wavelengths[0]) * numPoints) / range + 0.5);

            // An index outside the array is clamped, and the neighbour search is skipped for this
            // call.
            if (staticIndex < 0)
                staticIndex = 0;
            else if (staticIndex > numPoints - 1)
                staticIndex = numPoints - 1; // Easiest to just start again
            else
            {
                // Walks toward the point, then steps to whichever neighbour is nearer.
                if (point < wavelengths[staticIndex])
                {
                    while ((staticIndex > 0) && (point < wavelengths[staticIndex]))
                        staticIndex--;
                    if ((staticIndex < numPoints - 1) && (Math.Abs(wavelengths[staticIndex + 1] - point) < Math.Abs(wavelengths[staticIndex] - point)))
                        staticIndex++;
                }
                else
                {
                    while ((staticIndex < numPoints - 1) && (point > wavelengths[staticIndex]))
                        staticIndex++;
                    if ((staticIndex > 0) && (Math.Abs(wavelengths[staticIndex - 1] - point) < Math.Abs(wavelengths[staticIndex] - point)))
                        staticIndex--;
                }
            }

            // Interpolates between the nearest point and its neighbour on the point's side. Beyond
            // either end, the end value is returned unchanged, not extrapolated.
            if (point > wavelengths[staticIndex])
            {
                if (staticIndex < numPoints - 1)
                    return InterpolateFloat(wavelengths, data, point, staticIndex, staticIndex + 1);
                else
                    return data[numPoints - 1];
            }
            else
            {
                if (staticIndex > 0)
                    return InterpolateFloat(wavelengths, data, point, staticIndex - 1, staticIndex);
                else
                    return data[0];
            }
        }

        /// <summary>
        /// Straight line through index1 and index2; the sum and division are done in double.
        /// Example: x 1 and 2, data 10 and 20, point 1.5 gives (-5 + -10) / -1 = 15.
        /// </summary>
        public static float InterpolateFloat(float[] wavelengths, float[] data, float point, long index1, long index2)
        {
            double a = data[index1] * (point - wavelengths[index2]);
            double b = data[index2] * (wavelengths[index1] - point);
            float c = wavelengths[index1] - wavelengths[index2];
            
            return (float)((a + b) / c);
        }


    }


    //////////////////////////////////////////////////////////////
    //
    //  AnalystInjection
    //
    /////////////////////////////////////////////////////////////
    class AnalystInjection
    {
        // Non zero length string
        string location;
        string plateCode;
        string platePosition;

        // Injection volume
        float volume;

        // True if within an offer/injected transation
        bool injected;

        public string Location { get { return this.location; } set { location = value; } }
        public float Volume { get { return this.volume; } set { volume = value; } }
        public bool Injected { get { return this.injected; } set { injected = value; } }
        public string PlateCode { get { return this.plateCode; } set { plateCode = value; } }
        public string PlatePosition { get { return this.platePosition; } set { platePosition = value; } }

        /// <summary>
        /// A new injection always starts outside any offer/injected transaction.
        /// </summary>
        public AnalystInjection(string location, float volume, string plateCode, string platePosition)
        {
            Location = location;
            Volume = volume;
            PlateCode = plateCode;
            PlatePosition = platePosition;
            Injected = false;
        }

        /// <summary>
        /// Strings start empty rather than null, and the volume starts at zero.
        /// </summary>
        public AnalystInjection()
        {
            this.Location = string.Empty;
            this.Volume = 0.0f;
            this.PlateCode = string.Empty;
            this.PlatePosition = string.Empty;
            this.Injected = false;
        }
    }

    static class Program
    {
        const string ANALYST_PROCESS_NAME = "Analyst";
        const string DallenorLoginUtility = "DallenorAAOLogin.exe";
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main()
        {
            bool createdNew = false;
            string mutex_name = Application.ProductName;
            try
            {
                Mutex mutex = new Mutex(true, mutex_name, out createdNew);
            }
            catch (Exception)
            {
            }
            // Only the sole running copy becomes the service. Any further copy handles logon for
            // the Analyst session instead.
            Process[] processes = Process.GetProcessesByName("DallenorAAO");
            if(processes.Length > 1)
            {
                Process[] analystProcess = Process.GetProcessesByName(ANALYST_PROCESS_NAME);
                // With no Analyst process running, a further copy exits without doing anything.
                if (analystProcess.Length > 0)
                {
                    // only launch login utility when one instance of AAO is running, even we have multple AAO instances, stop launching login utility
                    List<string> userNameList = new List<string>();
                    for (int index = 0; index < processes.Length; index++)
                    {
                        string user = string.Empty;
                        string domain = string.Empty;
                        GetProcessInfoByPID(processes[index].Id, out user, out domain);
                        // The list includes this process, so one other copy under the same user is
                        // enough to make this copy quit.
                        if (userNameList.Contains(user))
                        {
                            return;
                        }
                        userNameList.Add(user);
                    }
                    // Makes sure the interactive logon below is logged off when the application
                    // exits.
                    Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
                    int mode = DallenorAAOConnection.GetSecurityMode();
                    // In security mode 1, this logs on with empty credentials and then blocks
                    // forever to hold the connection. In this mode the login utility is never
                    // launched.
                    if (mode == 1)
                    {
                        interactiveAAOConnection = new DallenorAAOConnection();
                        interactiveAAOConnection.Logon(string.Empty, string.Empty);
                        while (true)
                        {
                            Thread.Sleep(20000);
                        }
                    }

                    string analystUser = string.Empty;
                    string analystDomain = string.Empty;
                    string analystSid = GetProcessInfoByPID(analystProcess[0].Id, out analystUser, out analystDomain);
                    // The login utility starts only when the owner SID could be read and this
                    // process runs as the same user and domain as the first Analyst process found.
                    if (!string.IsNullOrEmpty(analystSid) && System.Environment.UserName == analystUser && System.Environment.UserDomainName == analystDomain)
                    {
                        // Errors here are ignored; a standard user may also run this code.
                        try
                        {
                            string login_utility = Path.Combine(System.Environment.CurrentDirectory, DallenorLoginUtility);
                            if (File.Exists(login_utility))
                            {
                                ProcessStartInfo startinfo = new ProcessStartInfo(DallenorLoginUtility);
                                startinfo.UseShellExecute = false;
                                Process.Start(startinfo);
                            }
                        }
                        catch
                        {
                                
                        }
                    }
                    return;
                }
            }
            else
            {
                int mode = DallenorAAOConnection.GetSecurityMode();
                if (mode == 1)
                {
                    // Mode 1 also starts the instrument server from the bin directory before the
                    // service runs. If the file is missing, this step is skipped without error.
                    string filename = Path.Combine(DallenorSettings.BinDirectory, "DallenorServer.exe");
                    if (File.Exists(filename) == true)
                    {
                        ProcessStartInfo startinfo = new ProcessStartInfo(filename);
                        Process.Start(startinfo);
                    }
                }
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[] 
			    { 
				    new DallenorAAO()
			    };
                ServiceBase.Run(ServicesToRun);

            }
        }
        static DallenorAAOConnection interactiveAAOConnection = null;
        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            if (interactiveAAOConnection != null)
            {
                interactiveAAOConnection.Logoff();
                interactiveAAOConnection = null;
            }
        }
        /// <summary>
        /// Returns the owner SID, or an empty string when no process matches or WMI fails. User and
        /// Domain are never null, and only the first match is used.
        /// </summary>
        public static string GetProcessInfoByPID(int PID, out string User, out string Domain)
        {
            User = string.Empty;
            Domain = string.Empty;
            string sid = string.Empty;
            string Name = string.Empty;
            try
            {
                ObjectQuery sq = new ObjectQuery("Select * from Win32_Process Where ProcessID = '" + PID + "'");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(sq);
                if (searcher.Get().Count == 0)
                {
                    return sid;
                }


                foreach (ManagementObject oReturn in searcher.Get())
                {
                    string[] domainName = new string[2];
                    oReturn.InvokeMethod("GetOwner", domainName);

                    Name = (string)oReturn["Name"];

                    User = domainName[0];
                    if (User == null)
                    {
                        User = string.Empty;
                    }

                    Domain = domainName[1];
                    if (Domain == null)
                    {
                        Domain = string.Empty;
                    }

                    string[] SIDString = new string[1];
                    oReturn.InvokeMethod("GetOwnerSid", SIDString);
                    sid = SIDString[0];
                    return sid;
                }
            }
            catch
            {
                // ignore access denied when we're basic user.
                return sid;
            }
            return sid;
        }

    }
}
