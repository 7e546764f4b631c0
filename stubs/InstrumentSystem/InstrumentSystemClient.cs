// Stand-in for the LC instrument system behind InstrumentSystemClient: one simulated LC per
// process, shared by every client. A run goes Ready -> Initializing (1 s) -> Running for the
// method's RunTime (minutes) -> Ready; Stop aborts it. The channels are those of the method's
// <Channels> element; their data come from Signal (time and wavelength in, value out) in the
// binary form that DataChannel parses: header, then float points (2D) or, per spectrum, a 4-byte
// index and one float per wavelength (3D).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Talrelor.DALLENOR.Data;

namespace Talrelor.DALLENOR.IInstrumentSystem
{
    public class InstrumentSystemClient
    {
        private const double InitializingSeconds = 1;
        private const double AbortingSeconds = 1;

        private static readonly object sync = new object();
        private static SystemState state = SystemState.Ready;
        private static DateTime runStart;
        private static DateTime stopTime = DateTime.MaxValue;
        private static double runSeconds;
        private static string runMethodXml;
        private static Dictionary<string, int> delivered = new Dictionary<string, int>();
        private static string plateSetup = "<PlateSetup><Plates /></PlateSetup>";

        #region State of the simulated LC

        public static string MethodXml { get; private set; }
        public static string RunInformation { get; private set; }
        public static bool SampleListOpen { get; private set; }
        public static bool FlowOn { get; private set; }
        public static bool LampOn { get; private set; }

        static InstrumentSystemClient()
        {
            FlowOn = true;
            LampOn = true;
        }

        /// <summary>
        /// The detector signal of the simulated sample: two peaks in time, at 3 s and 7 s, with
        /// one absorbance band centred on 254 nm.
        /// </summary>
        public static double Signal(double seconds, double wavelength)
        {
            double chromatogram = 0.01 + Math.Exp(-Math.Pow((seconds - 3) / 0.8, 2) / 2) + 0.5 * Math.Exp(-Math.Pow((seconds - 7) / 1.0, 2) / 2);
            return chromatogram * Math.Exp(-Math.Pow((wavelength - 254) / 40, 2) / 2);
        }

        #endregion State of the simulated LC

        /// <summary>
        /// Takes the client's options; the simulated LC needs none.
        /// </summary>
        public void Initialize(string optionsXml)
        {
        }

        public void GetState(out SystemState systemState, out int percentComplete)
        {
            lock (sync)
            {
                double seconds = Elapsed(DateTime.Now);
                if (state == SystemState.Initializing && seconds >= 0)
                    state = SystemState.Running;
                if (state == SystemState.Running && seconds >= runSeconds)
                    state = SystemState.Ready;
                if (state == SystemState.Aborting && (DateTime.Now - stopTime).TotalSeconds >= AbortingSeconds)
                    state = SystemState.Ready;
                systemState = state;
                percentComplete = state == SystemState.Running ? (int)(100 * seconds / runSeconds) : 0;
            }
        }

        public void SetupMethod(string methodXml)
        {
            MethodXml = methodXml;
        }

        public void StartSampleList(string batchName, string userName, string appName)
        {
            SampleListOpen = true;
        }

        public void EndSampleList()
        {
            SampleListOpen = false;
        }

        /// <summary>
        /// Starts an injection of the method; the run lasts the method's RunTime in minutes.
        /// </summary>
        public void Run(string methodXml, string runInformationXml)
        {
            XmlDocument method = new XmlDocument();
            method.LoadXml(methodXml);
            lock (sync)
            {
                runMethodXml = methodXml;
                RunInformation = runInformationXml;
                runSeconds = 60 * double.Parse(method.DocumentElement["RunTime"].InnerText, CultureInfo.InvariantCulture);
                runStart = DateTime.Now;
                stopTime = DateTime.MaxValue;
                delivered.Clear();
                FlowOn = true;
                LampOn = true;
                state = SystemState.Initializing;
            }
        }

        /// <summary>
        /// Aborts a run; a second Stop while aborting ends the abort at once.
        /// </summary>
        public void Stop()
        {
            lock (sync)
            {
                if (state == SystemState.Initializing || state == SystemState.Running)
                {
                    state = SystemState.Aborting;
                    stopTime = DateTime.Now;
                }
                else if (state == SystemState.Aborting)
                {
                    state = SystemState.Ready;
                }
            }
        }

        public void FlowRate(bool on)
        {
            FlowOn = on;
        }

        public void SetLamp(bool on)
        {
            LampOn = on;
        }

        public string PlateSetup
        {
            get { return plateSetup; }
            set { plateSetup = value; }
        }

        /// <summary>
        /// The method as text (OPF_TEXT), one "name: value" line for each element that holds no
        /// other, its attributes standing for the value where it has no text; or (OPF_CLEARTEXT)
        /// the same fields as a field-definition document, &lt;FieldDefs&gt;&lt;Field Name=".."
        /// Value=".." /&gt;..., which the host's stylesheet turns into the method's clear text.
        /// </summary>
        public string PrintMethod(string methodXml, PrintFormat format)
        {
            XmlDocument method = new XmlDocument();
            method.LoadXml(methodXml);
            StringBuilder text = new StringBuilder();
            XmlDocument fields = new XmlDocument();
            fields.AppendChild(fields.CreateElement("FieldDefs"));
            foreach (XmlElement node in method.DocumentElement.SelectNodes("//*[not(*)]"))
            {
                string value = node.InnerText;
                foreach (XmlAttribute attribute in node.Attributes)
                    value += (value.Length > 0 ? " " : string.Empty) + attribute.Name + "=" + attribute.Value;
                text.Append(node.Name + ": " + value + "\r\n");
                XmlElement field = (XmlElement)fields.DocumentElement.AppendChild(fields.CreateElement("Field"));
                field.SetAttribute("Name", node.Name);
                field.SetAttribute("Value", value);
            }
            return format == PrintFormat.OPF_CLEARTEXT ? fields.OuterXml : text.ToString();
        }

        #region Channels and data

        /// <summary>
        /// The channel list of the method's Channels element, numbered from 1.
        /// </summary>
        public string GetChannels(string methodXml)
        {
            XmlDocument method = new XmlDocument();
            method.LoadXml(methodXml);
            XmlDocument channels = new XmlDocument();
            channels.AppendChild(channels.CreateElement("Channels"));
            int id = 1;
            foreach (XmlElement definition in method.SelectNodes("//Channels/Channel"))
            {
                XmlElement channel = channels.CreateElement("Channel");
                channels.DocumentElement.AppendChild(channel);
                bool is3D = definition.GetAttribute("Type") == "3D";
                Add(channel, "ChannelID", (id++).ToString());
                Add(channel, "XSamplingInterval", definition.GetAttribute("Rate"));
                Add(channel, "DisplayName", definition.GetAttribute("Name"));
                Add(channel, "Description", definition.GetAttribute("Name"));
                Add(channel, "XUnits", "min");
                Add(channel, "YUnits", "AU");
                Add(channel, "DataType", is3D ? "InstrData_3D_Uniform" : "InstrData_2D_Uniform");
                if (is3D)
                {
                    Add(channel, "ZStart", definition.GetAttribute("ZStart"));
                    Add(channel, "ZEnd", definition.GetAttribute("ZEnd"));
                }
            }
            return channels.OuterXml;
        }

        private static void Add(XmlElement parent, string name, string value)
        {
            parent.AppendChild(parent.OwnerDocument.CreateElement(name)).InnerText = value;
        }

        /// <summary>
        /// The bytes of the channel that have come since the last call: on the first call of a run
        /// the header and the first point or spectrum, then every point up to now.
        /// </summary>
        public void GetData(string channelId, out int numBytes, out byte[] data)
        {
            data = new byte[0];
            lock (sync)
            {
                XmlElement definition = runMethodXml == null ? null : ChannelDefinition(channelId);
                if (definition != null)
                {
                    int rate = int.Parse(definition.GetAttribute("Rate"));
                    float[] wavelengths = Wavelengths(definition);
                    double wavelength2D = wavelengths == null ? double.Parse(definition.GetAttribute("Wavelength"), CultureInfo.InvariantCulture) : 0;
                    double seconds = Math.Min(Elapsed(DateTime.Now < stopTime ? DateTime.Now : stopTime), runSeconds);
                    int available = seconds < 0 ? 0 : Math.Min((int)(seconds * rate) + 1, (int)(runSeconds * rate));
                    int sent;
                    delivered.TryGetValue(channelId, out sent);
                    using (MemoryStream stream = new MemoryStream())
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        if (sent == 0 && available > 0)
                            WriteHeader(writer, definition, wavelengths);
                        for (int k = sent; k < available; k++)
                        {
                            if (wavelengths == null)
                            {
                                writer.Write((float)Signal((double)k / rate, wavelength2D));
                                continue;
                            }
                            writer.Write(k);
                            foreach (float wavelength in wavelengths)
                                writer.Write((float)Signal((double)k / rate, wavelength));
                        }
                        delivered[channelId] = Math.Max(sent, available);
                        writer.Flush();
                        data = stream.ToArray();
                    }
                }
            }
            numBytes = data.Length;
        }

        private static double Elapsed(DateTime time)
        {
            return (time - runStart).TotalSeconds - InitializingSeconds;
        }

        private static XmlElement ChannelDefinition(string channelId)
        {
            XmlDocument method = new XmlDocument();
            method.LoadXml(runMethodXml);
            XmlNodeList definitions = method.SelectNodes("//Channels/Channel");
            int index = int.Parse(channelId) - 1;
            return index >= 0 && index < definitions.Count ? (XmlElement)definitions[index] : null;
        }

        /// <summary>
        /// The wavelengths of a 3D channel, from ZStart in steps of ZStep up to ZEnd; null for 2D.
        /// </summary>
        private static float[] Wavelengths(XmlElement definition)
        {
            if (definition.GetAttribute("Type") != "3D")
                return null;
            double start = double.Parse(definition.GetAttribute("ZStart"), CultureInfo.InvariantCulture);
            double end = double.Parse(definition.GetAttribute("ZEnd"), CultureInfo.InvariantCulture);
            double step = double.Parse(definition.GetAttribute("ZStep"), CultureInfo.InvariantCulture);
            List<float> wavelengths = new List<float>();
            for (int i = 0; start + i * step <= end + step / 1000; i++)
                wavelengths.Add((float)(start + i * step));
            return wavelengths.ToArray();
        }

        private static void WriteHeader(BinaryWriter writer, XmlElement definition, float[] wavelengths)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter header = new BinaryWriter(stream))
            {
                header.Write((byte)(wavelengths == null ? 1 : 3));
                header.Write((byte)1);
                if (wavelengths == null)
                {
                    header.Write((byte)1);
                    header.Write(int.Parse(definition.GetAttribute("Rate")));
                }
                header.Write(0f);
                header.Write((float)runSeconds / 60);
                WriteString(header, "min");
                WriteString(header, "AU");
                if (wavelengths != null)
                {
                    header.Write(true);
                    header.Write(false);
                    header.Write(0f);
                    header.Write(wavelengths[0]);
                    header.Write(wavelengths[wavelengths.Length - 1]);
                    WriteString(header, "nm");
                    header.Write((ushort)wavelengths.Length);
                    foreach (float wavelength in wavelengths)
                        header.Write(wavelength);
                }
                header.Flush();
                writer.Write((ushort)(stream.Length + sizeof(ushort)));
                writer.Write(stream.ToArray());
            }
        }

        private static void WriteString(BinaryWriter writer, string text)
        {
            writer.Write(Encoding.Unicode.GetBytes(text + "\0"));
        }

        #endregion Channels and data
    }
}
