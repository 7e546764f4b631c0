/*
 * Looks up localized strings through two lazily created resource managers built from one assembly:
 * one named after the assembly and one with "ICS" appended. Each lookup first calls Initialize,
 * which skips any manager already set.
 */
using System;
using System.Text;
using System.Reflection;
using System.Resources;
using Talrelor.DALLENOR;

namespace Talrelor.DALLENOR
{
	internal class Resources : DallenorResources
	{
		static private ResourceManager rm = null;
		static private ResourceManager rmICS = null;
		static private Assembly assy = null;
		static private string name = String.Empty;
		static private string nameICS = String.Empty;

		// This is the method outside code calls to initialize and use the resources.
		static public void Initialize(Assembly a)
		{
			if (rm == null)
			{
				assy = a;
				name = assy.GetName().Name;
				rm = DallenorResources.Initialize(name, assy);
			}

			if (rmICS == null)
			{
				assy = a;
				// An assembly named "Pages" gives the base name "PagesICS".
				nameICS = assy.GetName().Name + "ICS";
				rmICS = DallenorResources.Initialize(nameICS, assy);
			}
		}

		static public string GetString(string resourceName)
		{
			Resources.Initialize(Assembly.GetExecutingAssembly());
			return DallenorResources.GetString(resourceName, name, assy, ref rm);
		}

		static public string GetICSEnumeration(string typeName, string id)
		{
			Resources.Initialize(Assembly.GetExecutingAssembly());
			// The key joins type and id with a double underscore, so type "Mode" and id "2" look
			// up "Mode__2".
			return DallenorResources.GetString(typeName + "__" + id, nameICS, assy, ref rmICS);
		}
	}
}
