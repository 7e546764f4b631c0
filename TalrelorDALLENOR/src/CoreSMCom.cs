using System;
using System.Diagnostics;
using System.Xml;
using Talrelor.DALLENOR.CompactUtilities;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The object of a sample manager that a data system's pages call, each call naming the data
    /// system's system. It keeps the XML document of the generic instrument page ("IcsControl"):
    /// the page's Name, the state of its controls (ControlsState, as UpdateControlsXml writes it)
    /// and its general status (GeneralStatus); the instrument's class adds its controls in
    /// XmlInitialization and fills them in. It reaches the sample manager of the instrument server.
    /// </summary>
    public abstract class CoreSMCom
    {
        protected XmlDocument XD = new XmlDocument();
        protected XmlNode PageRoot;
        protected XmlNode PageControlsState;
        protected XmlNode PageGeneralStatus;

        protected CoreSMCom()
        {
            XD.LoadXml(new UpdateControlsXml(string.Empty).ToString());
            PageRoot = XD.DocumentElement;
            PageControlsState = PageRoot["ControlsState"];
            PageGeneralStatus = PageRoot.AppendChild(XD.CreateElement("GeneralStatus"));
            XmlInitialization();
        }

        /// <summary>
        /// Adds the general status that every page has; an override adds its own elements first.
        /// </summary>
        protected virtual void XmlInitialization()
        {
            foreach (string name in new string[] { "Offline", "Exclusive", "Error", "StatusMessage" })
                PageGeneralStatus.AppendChild(XD.CreateElement(name));
        }

        /// <summary>
        /// The sample manager (the installation's instrument type) of the instrument server that the
        /// program connected to, else of the server on this machine; null when the server does not
        /// answer or has none.
        /// </summary>
        protected object GetInstrumentInterface(string systemname)
        {
            try
            {
                if (Globals.Remote == null)
                    Globals.CreateRemoteSystem(null);
                return Globals.Remote.GetRemoteInterface(Identity.Info().InstrumentType);
            }
            catch (Exception e)
            {
                TraceLog.Write(TraceLevel.Warning, "No sample manager for " + systemname + ": " + e.Message, "CoreSMCom");
                return null;
            }
        }

        /// <summary>
        /// The selection of the page's status light for the LED state that the instrument reports
        /// (an LED.Mode name); Undefined for another text.
        /// </summary>
        protected string LEDHelper(string ledStateText)
        {
            return ledStateText != null && Enum.IsDefined(typeof(LED.Mode), ledStateText) ? ledStateText : LEDHelper(LED.Mode.Undefined);
        }

        protected string LEDHelper(LED.Mode mode)
        {
            return mode.ToString();
        }

        /// <summary>
        /// The defaults of the controls of this page, named by pagecontrolname, as a page document
        /// without properties for the instrument's class to fill in; "" for another page.
        /// </summary>
        public virtual string GetPageControlDefaultsXml(string systemname, string pagecontrolname)
        {
            return pagecontrolname == PageRoot["Name"].InnerText ? new UpdateControlsXml(pagecontrolname).ToString() : "";
        }

        /// <summary>
        /// Sets a property of a control in a document of the named page; another page's document
        /// is left as it is.
        /// </summary>
        protected void setPropertyXml(XmlDocument d, string page, string control, string property, string value)
        {
            if (d.DocumentElement["Name"].InnerText == page)
                UpdateControlsXml.SetProperty(d, control, property, value);
        }

        /// <summary>
        /// Switches the instrument's lights from on to off or back.
        /// </summary>
        public abstract void ToggleLights(string systemname);

        /// <summary>
        /// The state of the procedure the sample manager runs, from its status:
        /// &lt;RuntimeStatus&gt; with StatusText (the alarm in error, the step when idle, else
        /// "function: step"), IsError, Finished (idle) and RuntimeValue (minutes), in that order.
        /// Throws when the sample manager is not connected.
        /// </summary>
        public string GetRuntimeStatus(string systemname)
        {
            IRemoteSM sampleManager = (IRemoteSM)GetInstrumentInterface(systemname);
            if (sampleManager == null)
                throw new InvalidOperationException("The sample manager of " + systemname + " is not connected.");
            XmlDocument status = new XmlDocument();
            status.LoadXml(sampleManager.StatusXml);
            XmlElement n = status.DocumentElement;
            string filenameRoot = Identity.Info().FilenameRoot;
            bool isError = n["State"].InnerText == DallenorResources.GetICSEnumeration(filenameRoot, "tSystemState", "SystemStateError_5");
            bool finished = n["State"].InnerText == DallenorResources.GetICSEnumeration(filenameRoot, "tSystemState", "SystemStateIdle_1");
            string text = isError ? n["LedAlarm"]["Text"].InnerText
                : finished ? n["FunctionTextID"].InnerText
                : n["Function"].InnerText + ": " + n["FunctionTextID"].InnerText;

            XmlDocument d = new XmlDocument();
            XmlNode root = d.AppendChild(d.CreateElement("RuntimeStatus"));
            root.AppendChild(d.CreateElement("StatusText")).InnerText = text;
            root.AppendChild(d.CreateElement("IsError")).InnerText = XmlConvert.ToString(isError);
            root.AppendChild(d.CreateElement("Finished")).InnerText = XmlConvert.ToString(finished);
            root.AppendChild(d.CreateElement("RuntimeValue")).InnerText = n["RunTime"].InnerText;
            return d.OuterXml;
        }

        public void ResetInstrument(string systemname)
        {
            Command(systemname, sampleManager => { sampleManager.ResetInstrument(); return true; });
        }

        public bool SampleManagerCharacterization(string systemname)
        {
            return Command(systemname, sampleManager => sampleManager.SampleManagerCharacterization());
        }

        public bool CalibrateSeal(string systemname)
        {
            return Command(systemname, sampleManager => sampleManager.CalibrateSeal());
        }

        /// <summary>
        /// Runs a command on the sample manager; false when it is not connected or the call fails
        /// (traced).
        /// </summary>
        private bool Command(string systemname, Func<IRemoteSM, bool> command)
        {
            try
            {
                IRemoteSM sampleManager = (IRemoteSM)GetInstrumentInterface(systemname);
                return sampleManager != null && command(sampleManager);
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e, "CoreSMCom " + systemname);
                return false;
            }
        }
    }
}
