/*
 * Reads smart-column data over a serial port through native functions in ECordSerialReader.dll,
 * and holds autosampler status strings. Each column read first calls InitializeECord with the
 * stored port name. It then has the native side fill a preallocated StringBuilder with XML, or
 * save a file that is loaded back into memory. The two status strings are plain values guarded by
 * a lock on the instance.
 */
using System;
using System.Text;
using Talrelor.DALLENOR.Remote;
using Talrelor.DALLENOR;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Talrelor.DALLENOR.Diagnostics;

namespace Talrelor.DALLENOR
{
    public class RemoteECord : IRemote, IRemoteSMStatus, IRemoteSmartColumn
    {
        /// <summary>
        /// Last autosampler ICS status string assigned; read and written only while holding the
        /// instance lock.
        /// </summary>
        private string autoIcsStatus;
        /// <summary>
        /// Last autosampler status XML assigned; guarded by the same instance lock as
        /// autoIcsStatus.
        /// </summary>
        private string autoStatusXml;
        /// <summary>
        /// Serial port name passed to InitializeECord before every chip read; can be changed
        /// through ComPort.
        /// </summary>
        private string _comPort;

        /// <summary>
        /// Opens the native reader on the named port; CharSet.Ansi marshals the port name as a
        /// single-byte string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ECordSerialReader.dll", EntryPoint = "InitializeECord", CharSet = CharSet.Ansi)]
        public static extern bool InitializeECord(
            string portName);

        /// <summary>
        /// Fills xmlOut with summary XML. maxSize carries the buffer capacity in and may be written
        /// back by the native side, so callers size xmlOut to the value they pass.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ECordSerialReader.dll", EntryPoint="ReadSummaryData")]
        public static extern bool ReadSummaryData(
            [Out] StringBuilder xmlOut, 
            [In, Out] ref int maxSize);

        [System.Runtime.InteropServices.DllImport("ECordSerialReader.dll", EntryPoint = "ReadManufacturingData")]
        public static extern bool ReadManufacturingData(
            [Out] StringBuilder xmlOut,
            [In, Out] ref int maxSize);

        [System.Runtime.InteropServices.DllImport("ECordSerialReader.dll", EntryPoint = "ReadSampleSetHistory")]
        public static extern bool ReadSampleSetHistory(
            [Out] StringBuilder xmlOut,
            [In, Out] ref int maxSize);

        /// <summary>
        /// Writes the column's manufacturing data to a file at pathName;
        /// ReadSmartColumnManufacturingDataFile then loads that file into memory.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ECordSerialReader.dll", EntryPoint = "SaveColumnManufacturingData")]
        public static extern bool SaveColumnManufacturingData(
            string pathName);

        private bool isFirstAutoStatusRead = true;

        public RemoteECord(string comPort)
        {
            this._comPort = comPort;
        }

        public string ComPort
        {
            get { return this._comPort; }
            set { this._comPort = value; }
        }

        public Talrelor.DALLENOR.Remote.IInstrumentBase GetRemoteInterface(string instrument)
        {
            return null;
        }

        public Talrelor.DALLENOR.Remote.IInstrumentBase GetControlPanelRemoteInterface(string instrument)
        {
            return null;
        }

        public Talrelor.DALLENOR.Remote.IRemoteStatusCollator RemoteStatusCollator
        {
            get { return null; }
        }

        public Talrelor.DALLENOR.Remote.IInstrumentBase[] RemoteInterfaces
        {
            get { return null; }
        }

        public Talrelor.DALLENOR.Remote.IRemoteSystem RemoteSystem
        {
            get { return null; }
        }

        #region IRemoteSMStatus Members

        public string AutosamplerIcsStatus
        {
            get
            {
                // Locking on this instance serializes this access with the other status getters
                // and setters.
                lock (this)
                {
                    return autoIcsStatus;
                }
            }
            set
            {
                lock (this)
                {
                    autoIcsStatus = value;
                }
            }
        }

        public string AutosamplerStatusXml
        {
            get
            {
                
                lock (this)
                {
                    if (isFirstAutoStatusRead)
                    {
                        isFirstAutoStatusRead = false;
                    }

                    return autoStatusXml;
                }
            }
            set
            {
                lock (this)
                {
                    autoStatusXml = value;
                    isFirstAutoStatusRead = false;
                }
            }
        }
        #endregion

        #region IRemoteSmartColumn Members

        public string SmartColumnManufacturingData
        {
            get
            {
                // Each read opens the port and reads the chip afresh, so a changed ComPort takes
                // effect on the next read.
                InitializeECord(_comPort);

                // Capacity and maxSize start equal, so the native call is told exactly how many
                // characters xmlDoc can hold (1024 here).
                int maxLen = 1024;
                StringBuilder xmlDoc = new StringBuilder(maxLen);
                ReadManufacturingData(xmlDoc, ref maxLen);

                // Only the text the native side wrote is returned; if it wrote nothing, the result
                // is an empty string.
                return xmlDoc.ToString();
            }
        }

        public string SmartColumnSummaryData
        {
            get
            {
                // Same initialize-then-read sequence as SmartColumnManufacturingData, with a
                // 1024-character buffer for the summary XML.
                InitializeECord(_comPort);

                int maxLen = 1024;
                StringBuilder xmlDoc = new StringBuilder(maxLen);
                ReadSummaryData(xmlDoc, ref maxLen);

                return xmlDoc.ToString();
            }
        }

        public byte[] ReadSmartColumnManufacturingDataFile()
        {
            // A fixed file name in the user's temp folder, so every call saves to and reads from
            // the same file.
            string pathName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "columnServer.zip");
            InitializeECord(_comPort);
            SaveColumnManufacturingData(pathName);

            byte[] bytes = null;
            // FileMode.Open requires the file to exist; if the native save produced no file, this
            // throws FileNotFoundException.
            using (System.IO.FileStream fs = new System.IO.FileStream(pathName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                // The array is sized from the file length, so the whole saved file comes back as
                // one byte array.
                bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
            }
            return bytes;
        }

        public string SmartColumnSampleSetAndCommentData
        {
            get
            {
                InitializeECord(_comPort);

                // Max length is 32k
                int maxLen = 32768;
                // The buffer holds 32768 characters, 32 times the 1024 used by the other reads.
                StringBuilder xmlDoc = new StringBuilder(maxLen);
                ReadSampleSetHistory(xmlDoc, ref maxLen);

                return xmlDoc.ToString();
            }
        }

        public void SetSmartColumnInjectionCountThreshold(int injections)
        {
            
        }

        public void SetSmartColumnUserComment(String comment)
        {
            
        }

        public void GetSmartColumnUserComment(out String comment)
        {
            comment = string.Empty;
        }

        #endregion
    }
}
