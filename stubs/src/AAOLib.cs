// Stand-in for the acquisition host's COM objects (AAOLib, AcqMethodSvrLib, VendorAppMethodSvr):
// the host side of the acquisition-driver connection. It reads its security mode, accounts and
// project from the settings file (aaohost.settings beside this assembly, or the file in
// AAO_HOST_SETTINGS), hands out a handle only for an accepted logon, records every call the
// driver makes with its arguments, has public methods that raise its events as the host would,
// and keeps acquisition methods in the project's method files
// (<root>/<project>/Acquisition Methods/*.dam): XML holding, for each vendor's GUID, the method
// data (clear text) and hidden method data (the vendor's own XML) as Base64 bytes, and the
// injection volume range.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace AAOLib
{
    public enum AAO_ENUM_DEVSTATUS
    {
        AAO_ENUM_DEVSTATUS_READY,
        AAO_ENUM_DEVSTATUS_ERROR
    }

    public enum AAO_ENUM_METHODSTATUS
    {
        AAO_ENUM_METHODSTATUS_UNKNOWN,
        AAO_ENUM_METHODSTATUS_READYSTANDBY,
        AAO_ENUM_METHODSTATUS_READYINTRANSITION,
        AAO_ENUM_METHODSTATUS_EQUILIBRATING,
        AAO_ENUM_METHODSTATUS_RUNNING
    }

    public enum AAO_ENUM_DRIVERSYNCMSG
    {
        AAO_ENUM_DRIVERSYNCMSG_CONNECT,
        AAO_ENUM_DRIVERSYNCMSG_PRERUN,
        AAO_ENUM_DRIVERSYNCMSG_READY,
        AAO_ENUM_DRIVERSYNCMSG_INJECT,
        AAO_ENUM_DRIVERSYNCMSG_RUN,
        AAO_ENUM_DRIVERSYNCMSG_ABORT,
        AAO_ENUM_DRIVERSYNCMSG_PEAKDETECTED,
        AAO_ENUM_DRIVERSYNCMSG_POSTRUN,
        AAO_ENUM_DRIVERSYNCMSG_DISCONNECT,
        AAO_ENUM_DRIVERSYNCMSG_OFF,
        AAO_ENUM_DRIVERSYNCMSG_TERMINATE
    }

    public enum AAO_ENUM_BATCHFLAG
    {
        AAO_ENUM_BATCHFLAG_CLOSEALL,
        AAO_ENUM_BATCHFLAG_BATCHNEW,
        AAO_ENUM_BATCHFLAG_MODIFY
    }

    public delegate void AAOEventProjectChangeEventHandler(string projectName);
    public delegate void AAOEventDriverSyncMsgEventHandler(AAO_ENUM_DRIVERSYNCMSG msg, object param);
    public delegate void AAOEventMethodInfo2EventHandler(string methodFilename, object methodData, object hiddenMethodData);
    public delegate void AAOEventDriverSampleInfo2EventHandler(object batch, AAO_ENUM_BATCHFLAG batchFlag);
    public delegate void AAOEventObjectEventHandler(object info);

    /// <summary>
    /// One call of the driver to the host, with its arguments.
    /// </summary>
    public class AAOCall
    {
        public string Method;
        public object[] Args;
    }

    public class AnalystAccessObjectClass
    {
        private readonly List<AAOCall> calls = new List<AAOCall>();
        private static readonly HashSet<string> handles = new HashSet<string>();

        public event AAOEventProjectChangeEventHandler AAOEventProjectChange;
        public event AAOEventDriverSyncMsgEventHandler AAOEventDriverSyncMsg;
        public event AAOEventMethodInfo2EventHandler AAOEventMethodInfo2;
        public event AAOEventDriverSampleInfo2EventHandler AAOEventDriverSampleInfo2;
        public event AAOEventObjectEventHandler AAOEventSampleChangeStatus;
        public event AAOEventObjectEventHandler AAOEventSampleStartTime;
        public event AAOEventObjectEventHandler AAOEventInsertBatch;
        public event AAOEventObjectEventHandler AAOEventQueueSnapshot;

        #region Settings

        private static List<KeyValuePair<string, string>> ReadSettings()
        {
            return Stubs.StandInSettings.Read(Stubs.StandInSettings.FilePath("AAO_HOST_SETTINGS", "aaohost.settings"));
        }

        private static string Setting(string name)
        {
            return ReadSettings().Where(s => s.Key == name).Select(s => s.Value).FirstOrDefault() ?? string.Empty;
        }

        #endregion Settings

        #region Calls of the driver

        public int GetSecurityMode(string reserved)
        {
            return int.Parse(Setting("SecurityMode"));
        }

        /// <summary>
        /// Returns a new handle, or an empty one when strict mode finds no account with this
        /// user and password.
        /// </summary>
        public string Logon(string computerName, string userName, string password, string domainName, string clientGuid, out string userTypes)
        {
            Record("Logon", computerName, userName, domainName, clientGuid);
            userTypes = string.Empty;
            if (GetSecurityMode(string.Empty) == 2 &&
                !ReadSettings().Any(s => s.Key == "Account" && s.Value == userName + ":" + password))
            {
                return string.Empty;
            }
            userTypes = "User";
            string handle = Guid.NewGuid().ToString("B");
            lock (handles)
            {
                handles.Add(handle);
            }
            return handle;
        }

        /// <summary>
        /// Refuses a handle that no logon handed out, as the host does (E_INVALIDARG).
        /// </summary>
        private static void CheckHandle(string handle)
        {
            lock (handles)
            {
                if (handle == null || !handles.Contains(handle))
                    throw new System.Runtime.InteropServices.COMException("The handle is not one of a logged-on client.", unchecked((int)0x80070057));
            }
        }

        public string GetAnalystProject(string handle, out string projectRoot)
        {
            CheckHandle(handle);
            projectRoot = Setting("ProjectRoot");
            return Setting("Project");
        }

        private string MethodFile(string handle, string methodFileName)
        {
            string root;
            string project = GetAnalystProject(handle, out root);
            return Path.Combine(Path.Combine(Path.Combine(root, project), "Acquisition Methods"), methodFileName);
        }

        /// <summary>
        /// The acquisition method of that file of the current project.
        /// </summary>
        public object LoadAnalystMethod(string handle, string methodFileName)
        {
            CheckHandle(handle);
            XmlDocument file = new XmlDocument();
            file.Load(MethodFile(handle, methodFileName));
            return new AnalystMethod(file);
        }

        /// <summary>
        /// The part of the method that belongs to the vendor's software, made when it has none.
        /// </summary>
        public object FindSWAppMethodObject(string handle, object acqMethod, string driverGuid)
        {
            CheckHandle(handle);
            return ((AnalystMethod)acqMethod).Vendor(driverGuid);
        }

        public void SaveAnalystMethod(string handle, string methodFileName, object acqMethod)
        {
            CheckHandle(handle);
            Record("SaveAnalystMethod", handle, methodFileName);
            ((AnalystMethod)acqMethod).Save(MethodFile(handle, methodFileName));
        }

        public void SetAAOProject(string handle, string projectRoot, string projectName)
        {
            CheckHandle(handle);
            Record("SetAAOProject", handle, projectRoot, projectName);
        }

        public void SendXMLMethodData(string handle, object methodData)
        {
            CheckHandle(handle);
            Record("SendXMLMethodData", handle, methodData);
        }

        public void SendSync(string handle, AAO_ENUM_DRIVERSYNCMSG msg, int param)
        {
            CheckHandle(handle);
            Record("SendSync", handle, msg, param);
        }

        public void SendBriefStatus(string handle, AAO_ENUM_DEVSTATUS devStatus, AAO_ENUM_METHODSTATUS methodStatus)
        {
            CheckHandle(handle);
            Record("SendBriefStatus", handle, devStatus, methodStatus);
        }

        public void SendDetailedStatus(string handle, object status)
        {
            CheckHandle(handle);
            Record("SendDetailedStatus", handle, status);
        }

        public void LogExtADCData(string handle, int numChannels, float samplingInterval, string[] names, string[] yUnits, string[] descriptions, int pointsPerChannel, double[] data)
        {
            CheckHandle(handle);
            Record("LogExtADCData", handle, numChannels, samplingInterval, names, yUnits, descriptions, pointsPerChannel, data);
        }

        public void LogExtDADData(string handle, int index, float spectralStart, float spectralStop, float spectralStep, float samplingInterval, int numSignals, double[] wavelengths, int numSpectra, double[] data)
        {
            CheckHandle(handle);
            Record("LogExtDADData", handle, index, spectralStart, spectralStop, spectralStep, samplingInterval, numSignals, wavelengths, numSpectra, data);
        }

        public void LogExtAppInfo(string handle, int type, string text)
        {
            CheckHandle(handle);
            Record("LogExtAppInfo", handle, type, text);
        }

        #endregion Calls of the driver

        #region Record

        private void Record(string method, params object[] args)
        {
            lock (calls)
            {
                calls.Add(new AAOCall { Method = method, Args = args });
            }
        }

        /// <summary>
        /// The calls recorded so far, all or those of one method.
        /// </summary>
        public List<AAOCall> Calls(string method = null)
        {
            lock (calls)
            {
                return calls.Where(c => method == null || c.Method == method).ToList();
            }
        }

        public void ClearCalls()
        {
            lock (calls)
            {
                calls.Clear();
            }
        }

        #endregion Record

        #region Events of the host

        public void RaiseProjectChange(string projectName)
        {
            if (AAOEventProjectChange != null) AAOEventProjectChange(projectName);
        }

        public void RaiseDriverSyncMsg(AAO_ENUM_DRIVERSYNCMSG msg)
        {
            if (AAOEventDriverSyncMsg != null) AAOEventDriverSyncMsg(msg, 0);
        }

        public void RaiseMethodInfo2(string methodFilename, object methodData, object hiddenMethodData)
        {
            if (AAOEventMethodInfo2 != null) AAOEventMethodInfo2(methodFilename, methodData, hiddenMethodData);
        }

        public void RaiseDriverSampleInfo2(object batch, AAO_ENUM_BATCHFLAG batchFlag)
        {
            if (AAOEventDriverSampleInfo2 != null) AAOEventDriverSampleInfo2(batch, batchFlag);
        }

        public void RaiseSampleChangeStatus(object changeStatus)
        {
            if (AAOEventSampleChangeStatus != null) AAOEventSampleChangeStatus(changeStatus);
        }

        public void RaiseSampleStartTime(object sampleStartTime)
        {
            if (AAOEventSampleStartTime != null) AAOEventSampleStartTime(sampleStartTime);
        }

        public void RaiseInsertBatch(object batchInfo)
        {
            if (AAOEventInsertBatch != null) AAOEventInsertBatch(batchInfo);
        }

        public void RaiseQueueSnapshot(object queueSnapshot)
        {
            if (AAOEventQueueSnapshot != null) AAOEventQueueSnapshot(queueSnapshot);
        }

        #endregion Events of the host
    }

    /// <summary>
    /// An acquisition method of the host, read from its method file.
    /// </summary>
    public class AnalystMethod : AcqMethodSvrLib.AcqMethod
    {
        private readonly XmlDocument file;

        public AnalystMethod(XmlDocument file)
        {
            this.file = file;
        }

        public VendorAppMethodSvr.VendorAppMethod Vendor(string driverGuid)
        {
            XmlElement vendor = (XmlElement)file.DocumentElement.SelectSingleNode("Vendor[@Guid='" + driverGuid + "']");
            if (vendor == null)
            {
                vendor = file.CreateElement("Vendor");
                vendor.SetAttribute("Guid", driverGuid);
                file.DocumentElement.AppendChild(vendor);
            }
            return new VendorMethod(vendor);
        }

        public void Save(string path)
        {
            file.Save(path);
        }
    }

    /// <summary>
    /// The vendor's part of a method: child elements of its Vendor element.
    /// </summary>
    public class VendorMethod : VendorAppMethodSvr.VendorAppMethod
    {
        private readonly XmlElement vendor;

        public VendorMethod(XmlElement vendor)
        {
            this.vendor = vendor;
        }

        private object Bytes(string name)
        {
            XmlElement element = vendor[name];
            return element == null ? new byte[0] : Convert.FromBase64String(element.InnerText);
        }

        private void SetBytes(string name, object value)
        {
            XmlElement element = vendor[name] ?? (XmlElement)vendor.AppendChild(vendor.OwnerDocument.CreateElement(name));
            element.InnerText = Convert.ToBase64String((byte[])value);
        }

        public object MethodData
        {
            get { return Bytes("MethodData"); }
            set { SetBytes("MethodData", value); }
        }

        public object HiddenMethodData
        {
            get { return Bytes("HiddenMethodData"); }
            set { SetBytes("HiddenMethodData", value); }
        }

        public void SetInjectionVolumeRange(float max, float min, float dflt)
        {
            XmlElement range = vendor["InjectionVolume"] ?? (XmlElement)vendor.AppendChild(vendor.OwnerDocument.CreateElement("InjectionVolume"));
            range.SetAttribute("Max", max.ToString(CultureInfo.InvariantCulture));
            range.SetAttribute("Min", min.ToString(CultureInfo.InvariantCulture));
            range.SetAttribute("Default", dflt.ToString(CultureInfo.InvariantCulture));
        }
    }
}

namespace AcqMethodSvrLib
{
    public interface AcqMethod
    {
    }
}

namespace VendorAppMethodSvr
{
    public interface VendorAppMethod
    {
        object MethodData { get; set; }
        object HiddenMethodData { get; set; }
        void SetInjectionVolumeRange(float max, float min, float dflt);
    }
}
