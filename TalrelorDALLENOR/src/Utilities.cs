using System;
using System.IO;
using System.Reflection;

namespace Talrelor.DALLENOR
{
    public static class Utilities
    {
        private static bool loaded;

        /// <summary>
        /// Lets the program load the framework's assemblies from the bin directory on demand.
        /// </summary>
        public static void DemandLoad()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs args)
            {
                string file = Path.Combine(DallenorSettings.BinDirectory, new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }
    }
}
