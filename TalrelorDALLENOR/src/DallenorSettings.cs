using System;
using System.IO;
using Microsoft.Win32;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Folders of the installation, read from HKLM\SOFTWARE\Talrelor\Instruments. A value that is
    /// not set falls back to the folder of the program and its Instruments subfolder.
    /// </summary>
    public static class DallenorSettings
    {
        public const string REG_PATH = @"SOFTWARE\Talrelor\Instruments";

        public static string BinDirectory
        {
            get { return GetValue("BinDirectory", AppDomain.CurrentDomain.BaseDirectory); }
        }

        public static string InstrumentsDirectory
        {
            get { return GetValue("InstrumentsDirectory", Path.Combine(BinDirectory, "Instruments")); }
        }

        /// <summary>
        /// The folder of the stylesheets and pages that the programs show or apply.
        /// </summary>
        public static string HTMLDirectory
        {
            get { return GetValue("HTMLDirectory", Path.Combine(BinDirectory, "HTML")); }
        }

        /// <summary>
        /// The list of the console's components and where their clients are.
        /// </summary>
        public static string DallenorComponentsFile
        {
            get { return GetValue("DallenorComponentsFile", Path.Combine(BinDirectory, "DallenorComponents.xml")); }
        }

        /// <summary>
        /// A string value of the settings key; the default when it is missing or empty.
        /// </summary>
        internal static string GetValue(string name, string defaultValue)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_PATH))
            {
                string value = key == null ? null : key.GetValue(name) as string;
                return string.IsNullOrEmpty(value) ? defaultValue : value;
            }
        }
    }
}
