using System.IO;
using System.Xml;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// What the instrument plug-in of this installation is: read from Identity.xml in the bin
    /// directory. Without that file every value is empty.
    /// </summary>
    public class IdentityInfo
    {
        private readonly XmlElement root;

        public IdentityInfo(XmlElement root)
        {
            this.root = root;
        }

        private string Value(string name)
        {
            XmlElement element = root == null ? null : root[name];
            return element == null ? string.Empty : element.InnerText;
        }

        public string InstrumentType { get { return Value("InstrumentType"); } }
        public string FilenameRoot { get { return Value("FilenameRoot"); } }
        public string CoreResources { get { return Value("CoreResources"); } }
        public string Resources { get { return Value("Resources"); } }
        public string EditorExtName { get { return Value("EditorExtName"); } }
        public string HelpFile { get { return Value("HelpFile"); } }
        public string HelpSubFile { get { return Value("HelpSubFile"); } }
        public string HelpFileAlarmPage { get { return Value("HelpFileAlarmPage"); } }
        public string HelpSubFileAlarmPage { get { return Value("HelpSubFileAlarmPage"); } }

        /// <summary>
        /// The help page of a topic of the instrument's help file.
        /// </summary>
        public string HelpKeyword(string topic)
        {
            return "/" + topic + ".htm";
        }

        /// <summary>
        /// The XML root element of the instrument's documents of that kind, e.g. "Method".
        /// </summary>
        public string RootElement(string name)
        {
            XmlNode element = root == null ? null : root.SelectSingleNode("RootElements/" + name);
            return element == null ? string.Empty : element.InnerText;
        }
    }

    public static class Identity
    {
        private static IdentityInfo info;

        public static IdentityInfo Info()
        {
            if (info == null)
            {
                string file = Path.Combine(DallenorSettings.BinDirectory, "Identity.xml");
                XmlDocument doc = new XmlDocument();
                if (File.Exists(file))
                    doc.Load(file);
                info = new IdentityInfo(doc.DocumentElement);
            }
            return info;
        }
    }
}
