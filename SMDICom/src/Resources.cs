using System.Reflection;
using System.Resources;

namespace Talrelor.DALLENOR
{
  /// <summary>
  /// The strings of this assembly (the resource set named like it) and the ICS enumeration
  /// texts of the installation's instrument.
  /// </summary>
  internal class Resources : DallenorResources
  {
    private static ResourceManager rm = null;
    private static readonly Assembly assy = typeof(Resources).Assembly;

    public static string GetString(string resourceName)
    {
      return DallenorResources.GetString(resourceName, assy.GetName().Name, assy, ref rm);
    }

    public static string GetICSEnumeration(string typeName, string id)
    {
      return DallenorResources.GetICSEnumeration(Identity.Info().FilenameRoot, typeName, id);
    }
  }
}
