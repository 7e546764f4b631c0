using System.Reflection;
using System.Resources;
using Talrelor.DALLENOR;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// This class is used to load and return the Resources for the program.
	/// </summary>
	[InitializeResourcesAttribute]
	internal class Resources : DallenorResources
	{
		private static ResourceManager rm = null;
		private static Assembly assy = null;
		private static IdentityInfo identityInfo = Identity.Info();
		private static string name = string.Empty;

		public Resources()
		{
		}

		/// <summary>
		/// Initialize resources for ConsoleFTN.
		/// </summary>
		public static void Initialize(Assembly a)
		{
			// Runs the setup only while rm is still null, so later calls leave the assembly, name
			// and loaded stores as they are. The null check has no lock.
			if(rm == null)
			{
				assy = a;

				AssemblyName n = new AssemblyName(a.FullName);
				name = n.Name;
				// The simple assembly name, not the full display name, is kept in name and passed
				// with assy to every later GetString call.
				rm = DallenorResources.Initialize(name, assy);

				// Instrument resources are added only on the first call, so they are never
				// registered twice.
				DallenorResources.AddICSResources(identityInfo.InstrumentType, identityInfo.FilenameRoot, identityInfo.CoreResources, identityInfo.Resources);
			}
		}

		/// <summary>
		/// Gets a string from the corresponding locale.
		/// </summary>
		/// <param name="resourceName">The resource name to retrieve.</param>
		/// <returns>A string containing the corresponding wording for the specified resource name</returns>
		public static string GetString(string resourceName)
		{
			// rm is passed by ref, so the shared lookup may replace the stored manager.
			return DallenorResources.GetString(resourceName, name, assy, ref rm);
		}

		/// <summary>
		/// Gets a string from the corresponding locale.
		/// </summary>
		/// <param name="typeName">Name of the enumeration type</param>
		/// <param name="id">Id of the enumerated type</param>
		/// <returns>A string containing the corresponding wording for the specified enumeration</returns>
        public static string GetICSEnumeration(string typeName, string id)
        {
            return DallenorResources.GetICSEnumeration(identityInfo.FilenameRoot, typeName, id);
        }
	}
}
