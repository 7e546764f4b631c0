using System.Collections.Generic;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Named flags of the LC system that the console's parts share, e.g. IsNano, IsTrapping.
    /// A flag never set is false.
    /// </summary>
    public static class SystemParameters
    {
        private static readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public static bool ToBool(string name)
        {
            lock (values)
            {
                bool value;
                return values.TryGetValue(name, out value) && value;
            }
        }

        public static void SetValue(string name, bool value)
        {
            lock (values)
            {
                values[name] = value;
            }
        }
    }
}
