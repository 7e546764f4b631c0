/*
 * Collects the counters and status values an SM reports in its diagnostic text and renders them as
 * an XML fragment of read-only properties. The constructor records the instrument name and which
 * optional hardware is present, reading the last three flags only when the object also implements
 * IRemoteSM3; these flags decide which groups GetXml writes. Parse must run first. It reads the
 * text line by line, remembers the latest section header that IsSectionStart recognizes, and hands
 * every other line, with that header, to ParseLine, which stores values into the private fields.
 * GetXml then reads those fields, so anything not parsed appears as zero, false or empty.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
    // Represents the diagnostic data from an SM/FTN DIAGS command.
    public class SMDIDiagnosticData
    {
        #region Members

        /// <summary>
        /// Replaced by the instrument name in the public constructor; written as the name attribute
        /// of the Properties element.
        /// </summary>
        string instName = "Instrument";
        bool hasSampleOrganizer = false;
        /// <summary>
        /// This flag and the next two stay false unless the instrument object also implements
        /// IRemoteSM3.
        /// </summary>
        bool hasSwitchBox = false;
        bool hasAutoDefrost = false;
        bool hasColumnHeater = false;

        // Static Data

        string version = String.Empty;
        /// <summary>
        /// Filled from the SM sn line.
        /// </summary>
        string serialNumber = String.Empty;
        /// <summary>
        /// Filled from the part of the Version line after CS:.
        /// </summary>
        string checksum = String.Empty;

        // Counters

        uint countPowerOnMinutes = 0;
        /// <summary>
        /// Derived from countPowerOnMinutes by dividing by 60, not read directly.
        /// </summary>
        float countPowerOnHours = 0;
        uint countPowerCycles = 0;
        uint countInjections = 0;
        uint currentPowerOnMinutes = 0;
        float currentPowerOnHours = 0;
        uint runCountThreshold = 0;
        uint trapValve = 0;

        // Moving Parts

        float compressOn = 0; //mins as printed
        /// <summary>
        /// This and putPlates are written to the XML only when hasSampleOrganizer is true.
        /// </summary>
        uint getPlates = 0; // press fit plates only
        uint putPlates = 0; // press fit plates only

        uint washSolvent = 0;
        float sampleSyringe = 0; // ul

        uint injectValve = 0;
        uint sampleValve = 0;

        uint tAxis = 0;
        /// <summary>
        /// Read from the same T-axis line as tAxis, after its re-home: marker.
        /// </summary>
        uint tAxisRehome = 0; // subset of tAxis
        uint rAxis = 0;
        uint zAxis = 0;
        uint zpAxis = 0;

        /// <summary>
        /// This and the next counter are only taken from lines under a Sample syringe: header.
        /// </summary>
        uint sampleSyringeLostStepsChecks = 0;
        uint sampleSyringeTimesLostSteps = 0;

        // Temperatures

        bool autoDefrostEnabled = false;
        /// <summary>
        /// This and columnTemp come from Changes lines, told apart by the section header above
        /// them.
        /// </summary>
        uint chamberTemp = 0;
        uint columnTemp = 0;

        // Leaks

        uint columnLeakCount = 0;
        /// <summary>
        /// True only when the value text is exactly Yes.
        /// </summary>
        bool columnLeakDetSupported = false;
        uint sampleLeakCount = 0;
        bool sampleLeakDetSupported = false;

        // Switchbox

        bool switchboxDetected = false;
        /// <summary>
        /// Set from the Detected Column Module 1 line; the next field comes from Detected Column
        /// Module 2.
        /// </summary>
        string detected15cmColumnModule = String.Empty;
        string detected30cmColumnModule = String.Empty;
        string selectedColumnModule = String.Empty;

        #endregion Members

        #region Constructors

        private SMDIDiagnosticData()
        {
        }

        /// <summary>
        /// A null iRemoteSM throws; capabilities are read once here, so later changes on the
        /// instrument are not seen.
        /// </summary>
        public SMDIDiagnosticData(Remote.IRemoteSM iRemoteSM)
        {
            instName = iRemoteSM.Name;
            hasSampleOrganizer = iRemoteSM.HasElevator;

            Remote.IRemoteSM3 iRemoteSM3 = iRemoteSM as Remote.IRemoteSM3;
            if (iRemoteSM3 != null)
            {
                hasSwitchBox = iRemoteSM3.HasSwitchBox;
                hasAutoDefrost = iRemoteSM3.HasAutoDefrost;
                hasColumnHeater = iRemoteSM3.HasColumnHeater;
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Parse the SM diagnostic data contained within the supplied string of form:
        /// string text = SM.MinionCmd( "DIAGS", "" ) ;
        /// </summary>
        /// <param name="text">the SM diagnostic data text</param>
        public bool Parse(string text)
        {
            // Stays true unless any exception escapes the loop. Fields are never reset, so values
            // assigned before a failure remain, and a second Parse call merges into the first.
            bool parsed = true;

            // indicates that this is the first line and cannot have a segment
            string section = null;

            try
            {
                // break the text into a stream of lines
                System.IO.StringReader reader = new StringReader(text);
                // ReadLine accepts \n, \r\n or \r line endings and returns null at the end of the
                // text.
                string line = reader.ReadLine();
                while (line != null)
                {
                    // if this is a section header, remember it for the lines
                    // that follow
                    if (IsSectionStart(line))
                        section = line;

                    // otherwise, it must be "key:value" or "subsection:key:value" for
                    // the subsections we care about
                    else
                        ParseLine(section, line);

                    // read another line
                    line = reader.ReadLine();
                }
            }
            catch (System.Exception)
            {
                // Reached, among other cases, when text is null or when a section-dependent key
                // appears before any header, because section is then null.
                parsed = false;
            }

            // return the doneness
            return parsed;
        }

        /// <summary>
        /// A line is a header only when nothing but blanks follows its first colon and it begins
        /// with one of the listed texts. For example, Chamber temp: splits into Chamber temp and an
        /// empty part, so it is a header, while Sample syringe: 12.5 has a value and goes to
        /// ParseLine as an ordinary key.
        /// </summary>
        public bool IsSectionStart(string line)
        {
            string[] sectionStarts = new string[]
                {
                    "Sample syringe:",
                    "Wash syringe:",
                    "Chamber temp:",
                    "Column temp:",
                    "Column leak det:",
                    "Sample leak det:",
                    "Auto Defrost:"
                };

            string[] segments = line.Split(':');
            if (segments.Length != 0)
            {
                // Header text is matched with StartsWith, which is case-sensitive and
                // culture-sensitive.
                if (segments.Length == 1 || segments[1].Trim().Length == 0)
                {
                    foreach (string sectionStart in sectionStarts)
                    {
                        if (line.StartsWith(sectionStart))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Convert the SM diag data to an XML string.
        /// </summary>
        public string GetXml()
        {
            StringBuilder xtwOutput = new StringBuilder();

            XmlWriterSettings xtwSettings = new XmlWriterSettings();
            // Fragment conformance with no declaration lets the output start directly with the
            // Properties element.
            xtwSettings.ConformanceLevel = ConformanceLevel.Fragment;
            xtwSettings.OmitXmlDeclaration = true;
            xtwSettings.Indent = true;

            XmlWriter xtw = System.Xml.XmlWriter.Create(xtwOutput, xtwSettings);

            xtw.WriteStartElement("Properties");
            xtw.WriteAttributeString("name", instName);


            // SOFTWARE

            string category = Resources.GetString("Category_Software");

            AppendPropertyXml(xtw, "Version", category, "string", version, "", "");
            AppendPropertyXml(xtw, "SerialNumber", category, "string", serialNumber, "", "");
            AppendPropertyXml(xtw, "Checksum", category, "checksum", checksum, "", "");

            // COUNTERS

            category = Resources.GetString("Category_Counters");

            // F1 uses the current culture; for example, 125 minutes gives 2.0833 hours, written as
            // 2.1.
            AppendPropertyXml(xtw, "CountPowerOnHours", category, "float", countPowerOnHours.ToString("F1"), Resources.GetString("Units_Hours"), "");
            AppendPropertyXml(xtw, "CurrentPowerOnHours", category, "float", currentPowerOnHours.ToString("F1"), Resources.GetString("Units_Hours"), "");
            AppendPropertyXml(xtw, "CountPowerCycles", category, "int", countPowerCycles.ToString(), "", "");
            AppendPropertyXml(xtw, "CountInjections", category, "int", countInjections.ToString(), "", "");
            AppendPropertyXml(xtw, "RunCountThreshold", category, "int", runCountThreshold.ToString(), "", "");
            AppendPropertyXml(xtw, "TrapValve", category, "int", trapValve.ToString(), "", "");

            // MOVING PARTS

            // sample organizer

            if (hasSampleOrganizer)
            {
                category = Resources.GetString("Category_SampleOrganizer");

                AppendPropertyXml(xtw, "CompressOn", category, "float", compressOn.ToString("F1"), Resources.GetString("Units_Minutes"), "");
                AppendPropertyXml(xtw, "GetPlates", category, "int", getPlates.ToString(), "", "");
                AppendPropertyXml(xtw, "PutPlates", category, "int", putPlates.ToString(), "", "");
            }

            // solvents

            category = Resources.GetString("Category_Solenoids");

            AppendPropertyXml(xtw, "WashSolvent", category, "int", washSolvent.ToString(), "", "");

            // sample syringe

            category = Resources.GetString("Category_SampleSyringe");

            // Written with two decimals; the value is the float read from the Sample syringe line.
            AppendPropertyXml(xtw, "SampleSyringe", category, "float", sampleSyringe.ToString("F2"), Resources.GetString("Units_Liters"), "");
            AppendPropertyXml(xtw, "SampleSyrLostStepsChecks", category, "int", sampleSyringeLostStepsChecks.ToString(), "", "");
            AppendPropertyXml(xtw, "SampleSyrTimesLostSteps", category, "int", sampleSyringeTimesLostSteps.ToString(), "", "");


            // rotary valves

            category = Resources.GetString("Category_RotaryValves");

            AppendPropertyXml(xtw, "InjectValve", category, "int", injectValve.ToString(), "", "");
            AppendPropertyXml(xtw, "SampleValve", category, "int", sampleValve.ToString(), "", "");

            // axes

            category = Resources.GetString("Category_Axes");

            AppendPropertyXml(xtw, "TAxis", category, "int", tAxis.ToString(), "", "");
            AppendPropertyXml(xtw, "TAxisRehome", category, "int", tAxisRehome.ToString(), "", "");
            AppendPropertyXml(xtw, "RAxis", category, "int", rAxis.ToString(), "", "");
            AppendPropertyXml(xtw, "ZAxis", category, "int", zAxis.ToString(), "", "");
            AppendPropertyXml(xtw, "ZPAxis", category, "int", zpAxis.ToString(), "", "");

            // TEMPERATURE CHANGES

            category = Resources.GetString("Category_TemperatureChanges");

            // The auto-defrost and column-temperature entries depend on the IRemoteSM3 flags;
            // chamber changes are always written.
            if (hasAutoDefrost)
                AppendPropertyXml(xtw, "AutoDefrostEnabled", category, "bool-yesno", autoDefrostEnabled ? "true" : "false", "", "");

            AppendPropertyXml(xtw, "ChamberTempChanges", category, "int", chamberTemp.ToString(), "", "");

            if (hasColumnHeater)
                AppendPropertyXml(xtw, "ColumnTempChanges", category, "int", columnTemp.ToString(), "", "");

            // LEAK DETECTORS

            category = Resources.GetString("Category_LeakDetectors");

            AppendPropertyXml(xtw, "ColumnLeakCount", category, "int", columnLeakCount.ToString(), "", "");
            AppendPropertyXml(xtw, "ColumnLeakDetSupported", category, "bool-yesno", columnLeakDetSupported ? "true" : "false", "", "");
            AppendPropertyXml(xtw, "SampleLeakCount", category, "int", sampleLeakCount.ToString(), "", "");
            AppendPropertyXml(xtw, "SampleLeakDetSupported", category, "bool-yesno", sampleLeakDetSupported ? "true" : "false", "", "");

            // GROUP: SWITCHBOX

            if (hasSwitchBox)
            {
                category = Resources.GetString("Category_ColumnModuleSwitchbox");

                AppendPropertyXml(xtw, "DetectedColumnModule1", category, "string", detected15cmColumnModule, "", "");
                AppendPropertyXml(xtw, "DetectedColumnModule2", category, "string", detected30cmColumnModule, "", "");
                AppendPropertyXml(xtw, "SelectedColumnModule", category, "string", selectedColumnModule, "", "");
            }

            xtw.WriteEndElement();

            // Flush and Close must come before reading the StringBuilder, or buffered output would
            // be missing from the returned string.
            xtw.Flush();
            xtw.Close();

            return xtwOutput.ToString();
        }

        #endregion Public Methods

        #region XML Methods

        /// <summary>
        /// Append the supplied property as a separate node.  Writes a
        /// Property element with its display name, category, type and units.
        /// </summary>
        private void AppendPropertyXml(XmlWriter xtw, string propertyName, string category, string type, string initial, string units, string comment)
        {
            // look up the display name for the property
            string displayName = Resources.GetString("DisplayName_" + propertyName);

            // actually write the xml out
            AppendPropertyXmlWithName(xtw, displayName, category, type, initial, units, comment);
        }

        /// <summary>
        /// Receives from AppendPropertyXml the display name looked up as DisplayName_ plus the key,
        /// for example DisplayName_TAxis, so the name attribute holds the resource text rather than
        /// the key. Every attribute is written even when empty, and readonly is always true.
        /// </summary>
        private void AppendPropertyXmlWithName(XmlWriter xtw, string propertyName, string category, string type, string initial, string units, string comment)
        {
            xtw.WriteStartElement("Property");
            xtw.WriteAttributeString("category", category);
            xtw.WriteAttributeString("name", propertyName);
            xtw.WriteAttributeString("type", type);
            xtw.WriteAttributeString("units", units);
            xtw.WriteAttributeString("comment", comment);
            xtw.WriteAttributeString("readonly", "true");

            // WriteValue escapes characters such as less-than and ampersand in the value text.
            xtw.WriteValue(initial);

            xtw.WriteEndElement();
        }

        /// <summary>
        /// Writes a Value element carrying a tick attribute in place of the category, units and
        /// comment attributes of a Property element.
        /// </summary>
        private void AppendPropertyValue(XmlWriter xtw, string propertyName, string tick, string type, string initial, string units)
        {
            xtw.WriteStartElement("Value");
            xtw.WriteAttributeString("name", propertyName);
            xtw.WriteAttributeString("tick", tick);
            xtw.WriteAttributeString("type", type);
            xtw.WriteAttributeString("units", units);

            xtw.WriteValue(initial);

            xtw.WriteEndElement();
        }

        #endregion XML Methods

        #region Parsing Helpers

        /// <summary>
        /// Requires at least two segments; the switch in ParseLine only calls it on two-segment
        /// lines.
        /// </summary>
        private string StringValue(string[] segments)
        {
            return segments[1].Trim ();
        }

        /// <summary>
        /// Text that is negative, has a decimal point or exceeds uint.MaxValue becomes 0; for
        /// example, 12.5 gives 0.
        /// </summary>
        private uint IntValue(string[] segments)
        {
            string pString = StringValue(segments);

            uint value;
            if (!UInt32.TryParse(pString, out value))
                value = 0;

            return value;
        }

        /// <summary>
        /// Unparseable text becomes 0 rather than throwing.
        /// </summary>
        private float FloatValue(string[] segments)
        {
            string pString = StringValue(segments);

            float value;
            // The instrument writes a decimal point whatever the culture.
            if (!float.TryParse(pString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                value = 0;

            return value;
        }

        /// <summary>
        /// Lines of text are basically "key:value"
        /// </summary>
        /// <param name="section">the current section header line</param>
        /// <param name="line">a line from the diag data text</param>
        private void ParseLine(string section, string line)
        {
            string[] segments = line.Split(':');

            // Only the Version and T-axis lines are handled with more than one colon; any other
            // such line is dropped.
            if (segments.Length > 2)
            {
                if (line.StartsWith("Version:"))
                {
                    // For Version: 1.2 CS: 77, CS: is at index 13, so the version is the text from
                    // index 8 to 13, trimmed to 1.2, and the checksum is the text after index 16,
                    // trimmed to 77. A line without CS: gives index -1 and Substring throws,
                    // ending Parse with false.
                    int csIndex = line.IndexOf("CS:");
                    version = line.Substring(8, csIndex - 8).Trim();
                    checksum = line.Substring(csIndex + 3).Trim();
                }
                else if (line.StartsWith("T-axis:"))
                {
                    // For T-axis: 100 re-home: 4, re-home: is at index 12, so characters 7 to 11
                    // trim to 100 and the text after index 20 trims to 4.
                    int rehomeIndex = line.IndexOf("re-home:");
                    // A failed TryParse writes 0 into the field through its out argument.
                    UInt32.TryParse(line.Substring(7, rehomeIndex - 7).Trim(), out tAxis);
                    UInt32.TryParse(line.Substring(rehomeIndex + 8).Trim(), out tAxisRehome);
                }
            }
            else
            {
                // Just plain "key:value"
                if (segments.Length == 2 && segments[1].Trim().Length > 0)
                {
                    // Lines whose value is blank never reach the switch. The key is not trimmed,
                    // so it must match a case exactly, including any spaces.
                    switch (segments[0])
                    {
                        case "SM sn":
                            serialNumber = StringValue(segments);
                            break;
                        case "Total on mins.":
                            countPowerOnMinutes = this.IntValue(segments);
                            // For example, 90 minutes gives 1.5 hours.
                            countPowerOnHours = (float)countPowerOnMinutes / 60;
                            break;
                        case "Power cycles":
                            countPowerCycles = IntValue(segments);
                            break;
                        case "Injections":
                            countInjections = IntValue(segments);
                            break;
                        case "Cur on mins":
                            currentPowerOnMinutes = IntValue(segments);
                            currentPowerOnHours = (float)currentPowerOnMinutes / 60;
                            break;
                        case "Run cnt. threshold":
                            runCountThreshold = IntValue(segments);
                            break;
                        case "Trap Valve":
                            trapValve = IntValue(segments);
                            break;
                        case "Compress. On Mins":
                            compressOn = FloatValue(segments);
                            break;
                        case "Get plates":
                            getPlates = IntValue(segments);
                            break;
                        case "Put Plates":
                            putPlates = IntValue(segments);
                            break;
                        case "Wash solvent":
                            washSolvent = IntValue(segments);
                            break;
                        case "Sample syringe":
                            sampleSyringe = FloatValue(segments);
                            break;
                        case "Inject valve":
                            injectValve = IntValue(segments);
                            break;
                        case "Sample valve":
                            sampleValve = IntValue(segments);
                            break;
                        case "R-axis":
                            rAxis = IntValue(segments);
                            break;
                        case "Z-axis":
                            zAxis = IntValue(segments);
                            break;
                        case "Zp-axis":
                            zpAxis = IntValue(segments);
                            break;
                        case "Lost steps checks":

                            // Lines under any other header, such as Wash syringe:, are read but
                            // not stored.
                            if (section.StartsWith("Sample syringe:"))
                                sampleSyringeLostStepsChecks = IntValue(segments);

                           break;

                        case "Times lost steps":

                            if (section.StartsWith("Sample syringe:"))
                                sampleSyringeTimesLostSteps = IntValue(segments);

                            break;

                        // The same key serves two sections; the header picks the field, and other
                        // headers ignore it.
                        case "Changes":

                            if (section.StartsWith("Chamber temp:"))
                                chamberTemp = IntValue(segments);

                            else if (section.StartsWith("Column temp:"))
                                columnTemp = IntValue(segments);

                            break;

                        case "Leak count":

                            if (section.StartsWith("Column leak det:"))
                                columnLeakCount = IntValue(segments);
                            
                            else if (section.StartsWith("Sample leak det:"))
                                sampleLeakCount = IntValue(segments);

                            break;

                        // Any value other than the exact text Yes, including yes, sets false.
                        case "Is supported":

                            if (section.StartsWith("Column leak det:"))
                                columnLeakDetSupported = StringValue(segments) == "Yes";
                            
                            else if (section.StartsWith("Sample leak det:"))
                                sampleLeakDetSupported = StringValue(segments) == "Yes";

                            break;

                        case "Detected Column Module 1":
                            detected15cmColumnModule = StringValue(segments);
                            break;

                        case "Detected Column Module 2":
                            detected30cmColumnModule = StringValue(segments);
                            break;

                        case "Selected Column Module":
                            selectedColumnModule = StringValue(segments);
                            break;

                        // Only the Auto Defrost: section stores this value.
                        case "Is enabled":

                                if (section.StartsWith("Auto Defrost:"))
                                    autoDefrostEnabled = StringValue(segments) == "Yes";

                                break;
                    }
                }
            }

        }

        #endregion Parsing Helpers
    }
}
