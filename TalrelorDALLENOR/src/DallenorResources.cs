using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Strings of the parts and the ICS enumeration texts of the instruments. Each part keeps its
    /// strings in one resource set named after its assembly; the enumeration texts come from the
    /// sets an instrument registers with AddICSResources, then from the framework's own set.
    /// </summary>
    public class DallenorResources
    {
        private static readonly ResourceManager coreICS = new ResourceManager("Talrelor.DALLENOR.ICS", typeof(DallenorResources).Assembly);
        private static readonly Dictionary<string, List<ResourceManager>> instrumentICS = new Dictionary<string, List<ResourceManager>>();

        /// <summary>
        /// The number format of values sent to the instruments.
        /// </summary>
        public static NumberFormatInfo NumericFormat
        {
            get { return NumberFormatInfo.InvariantInfo; }
        }

        /// <summary>
        /// Shows the strings in the language of the registry value Language (e.g. "de-DE") when
        /// set, else in the language of the system.
        /// </summary>
        public static void SetCulture()
        {
            string language = DallenorSettings.GetValue("Language", null);
            if (!string.IsNullOrEmpty(language))
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
        }

        public static ResourceManager Initialize(string name, Assembly a)
        {
            return new ResourceManager(name, a);
        }

        /// <summary>
        /// The string of that name, read through rm, which is made on first use; the name itself
        /// when the set has none.
        /// </summary>
        public static string GetString(string resourceName, string name, Assembly a, ref ResourceManager rm)
        {
            if (rm == null)
                rm = Initialize(name, a);
            return rm.GetString(resourceName) ?? resourceName;
        }

        /// <summary>
        /// Registers the enumeration texts of an instrument: the resource sets of these names, in
        /// whichever loaded assembly holds them.
        /// </summary>
        public static void AddICSResources(string instrumentType, string filenameRoot, string coreResources, string resources)
        {
            List<ResourceManager> sets = new List<ResourceManager>();
            foreach (string setName in new string[] { resources, coreResources })
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!string.IsNullOrEmpty(setName) && !assembly.IsDynamic && assembly.GetManifestResourceInfo(setName + ".resources") != null)
                        sets.Add(new ResourceManager(setName, assembly));
                }
            }
            lock (instrumentICS)
            {
                instrumentICS[filenameRoot ?? string.Empty] = sets;
            }
        }

        /// <summary>
        /// The text of one value of an ICS enumeration, e.g. ("tSystemState",
        /// "SystemStateIdle_1"); the id itself when no set has it.
        /// </summary>
        public static string GetICSEnumeration(string filenameRoot, string typeName, string id)
        {
            string key = typeName + "__" + id;
            List<ResourceManager> sets;
            lock (instrumentICS)
            {
                instrumentICS.TryGetValue(filenameRoot ?? string.Empty, out sets);
            }
            foreach (ResourceManager set in sets ?? new List<ResourceManager>())
            {
                string text = set.GetString(key);
                if (text != null)
                    return text;
            }
            return coreICS.GetString(key) ?? id;
        }
    }
}
