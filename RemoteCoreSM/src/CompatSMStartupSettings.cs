/*
 * Holds one instrument configuration's startup options and moves them between three forms: a
 * CompatSMStartupParameters object, an XML string, and registry values under HKEY_LOCAL_MACHINE.
 * The options are wash and purge solvent, wash time, purge cycles, sample and column temperature,
 * seal characterization and lamp. The id constructor fixes the registry path. Restore fills
 * parameters from the registry and Store writes them back, while Set reads the XML form that
 * ToString produces. All values pass through the string-keyed getters and setters of
 * CompatSMStartupParameters, so the name constants here must equal the literals that class
 * compares against.
 */
using System;
using Microsoft.Win32;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// Startup settings of an SM, kept in the registry.
	/// </summary>
	class CompatSMStartupSettings : SysStartupSettings
	{
		/// <summary>
		/// Each constant is both a registry value name and the key the parameter accessors match
		/// on; if one changes without the matching literal in CompatSMStartupParameters, getters
		/// return their fallback and setters do nothing.
		/// </summary>
		public const string washName = "WashSolvent";
		public const string purgeName = "PurgeSolvent";
		public const string washTimeName = "WashTime";
		public const string purgeCyclesName = "PurgeCycles";
		public const string sampleTemperatureName = "SampleTemperature";
		public const string columnTemperatureName = "ColumnTemperature";
		public const string characterizeSealName = "CharacterizeSeal";
		/// <summary>
		/// This key is used for the accessors and the registry, but the XML element for the same
		/// value is LampOn, both in Set and in ToString.
		/// </summary>
		public const string lampOnName = "Lamp";

		public const string rootKeyName = @"Software\Talrelor\Instruments";
		/// <summary>
		/// Built once in the id constructor and used as the registry path by both Restore and
		/// Store.
		/// </summary>
		public string smKeyName;

		/// <summary>
		/// Set only by the id constructor and returned unchanged by ConfigName.
		/// </summary>
		private string configName = null;

		/// <summary>
		/// SetDefaults replaces this object rather than editing it, so any reference taken earlier
		/// keeps the old values.
		/// </summary>
		public CompatSMStartupParameters parameters = new CompatSMStartupParameters();
		/// <summary>
		/// Keeps the field initial values of CompatSMStartupParameters; SetDefaults copies it, so
		/// edits to parameters never reach it.
		/// </summary>
		public readonly CompatSMStartupParameters defaults = new CompatSMStartupParameters();

		private IdentityInfo identityInfo = null;

		/// <summary>
		/// Leaves configName and smKeyName null, so only the id constructor yields an object whose
		/// Restore and Store have a key path.
		/// </summary>
		private CompatSMStartupSettings() // Satisfy the compiler - prevents the default public constructor.
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public CompatSMStartupSettings(string id)
		{
			// The id is both the ConfigName and one level of the registry path, which runs
			// rootKeyName, then the instrument type from Identity.Info(), then Configurations, the
			// id, and Startup Settings.
			configName = id;

			// Get the identity info
			identityInfo = Talrelor.DALLENOR.Identity.Info();

			// Initialize the keynames			
			smKeyName = string.Format(@"{0}\{1}\Configurations\{2}\Startup Settings", rootKeyName, identityInfo.InstrumentType, id);
		}

		public override void SetDefaults()
		{
			// The copy constructor gives a fresh object, so later Set or Restore calls change
			// parameters without touching defaults.
			parameters = new CompatSMStartupParameters(defaults);
		}

		public override void SetNanoDefaults()
		{
		}

		public override void Set( string xml )
		{
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			// LoadXml throws on malformed text, and a missing child element makes the indexer
			// return null so InnerText throws; no catch is present, so values assigned before the
			// failure stay changed.
			xmlDoc.LoadXml( xml );
			System.Xml.XmlElement root = xmlDoc.DocumentElement;

			// A boolean is true only for the exact lower-case text true, which is what ToString
			// writes; True or 1 reads as false.
			parameters.SetBoolean( washName, root[ washName ].InnerText == "true" );
			parameters.SetBoolean( purgeName, root[ purgeName ].InnerText == "true" );
			// Convert.ToSingle and Convert.ToInt32 use the current culture and throw on bad text,
			// unlike the temperature parsing below, which falls back to zero.
			parameters.SetFloat( washTimeName, System.Convert.ToSingle( root[ washTimeName ].InnerText ) );
			parameters.SetInt( purgeCyclesName, System.Convert.ToInt32( root[ purgeCyclesName ].InnerText ) );

			double f;
			string s = root[ sampleTemperatureName ].InnerText;
			// Parsing with the current culture matches the F2 current-culture format ToString
			// writes, so a round trip on the same machine keeps the value; unparseable text stores
			// 0.0 instead of throwing.
			if (System.Double.TryParse( s, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out f ))
				parameters.SetFloat( sampleTemperatureName, (float)f );
			else
				parameters.SetFloat( sampleTemperatureName, 0.0F );

			s = root[ columnTemperatureName ].InnerText;
			if (System.Double.TryParse( s, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out f ))
				parameters.SetFloat( columnTemperatureName, (float)f );
			else
				parameters.SetFloat( columnTemperatureName, 0.0F );

			parameters.SetBoolean( characterizeSealName, root[ characterizeSealName ].InnerText == "true" );
			// Reads the LampOn element rather than lampOnName because that is the element name
			// ToString writes.
			parameters.SetBoolean( lampOnName, root[ "LampOn" ].InnerText == "true" );
		}

		/// <summary>
		/// Concatenates the XML by hand; every value is a number or true/false, so nothing needs
		/// escaping. For example, a sample temperature of 4 is written as 4.00 while a wash time of
		/// 15 is written as 15.
		/// </summary>
		public override string ToString()
		{
			//			
			// Create the structure and store where specified
			//
			string s =
				"<Startup>" +				
				"<WashSolvent>" + (parameters.GetBoolean( washName ) == true ? "true" : "false") + "</WashSolvent>" +
				"<PurgeSolvent>" + (parameters.GetBoolean( purgeName ) == true ? "true" : "false") + "</PurgeSolvent>" +
				"<WashTime>" + parameters.GetFloat( washTimeName ).ToString() + "</WashTime>" +
				"<PurgeCycles>" + parameters.GetInt( purgeCyclesName ).ToString() + "</PurgeCycles>" +
				"<SampleTemperature>" + parameters.GetFloat( sampleTemperatureName ).ToString( "F2", System.Globalization.NumberFormatInfo.CurrentInfo ) + "</SampleTemperature>" +
				"<ColumnTemperature>" + parameters.GetFloat( columnTemperatureName ).ToString( "F2", System.Globalization.NumberFormatInfo.CurrentInfo ) + "</ColumnTemperature>" +
				"<CharacterizeSeal>" + (parameters.GetBoolean( characterizeSealName ) == true ? "true" : "false") + "</CharacterizeSeal>" +
				"<LampOn>" + (parameters.GetBoolean( lampOnName ) == true ? "true" : "false") + "</LampOn>" +
				"</Startup>";

			return s;
		}

		public override void Restore()
		{
			// CreateSubKey opens the key or creates it when absent; on a null result parameters
			// are left as they were.
			using (RegistryKey smKey = Registry.LocalMachine.CreateSubKey( smKeyName ))
			{
				if (smKey != null)
				{
					// There is no persisted characterize seal on start.  Always set it false.
					parameters.SetBoolean( characterizeSealName, false );

					// The third arguments repeat the field initial values of
					// CompatSMStartupParameters, so a fresh registry key restores the same values
					// as SetDefaults.
					parameters.SetBoolean( washName, SysStartupSettings.GetBoolean( smKey, washName, true ) );
					parameters.SetBoolean( purgeName, SysStartupSettings.GetBoolean( smKey, purgeName, true ) );
					parameters.SetFloat( washTimeName, SysStartupSettings.GetFloat( smKey, washTimeName, 15.0F ) );
					parameters.SetInt( purgeCyclesName, SysStartupSettings.GetInt( smKey, purgeCyclesName, 5 ) );
					parameters.SetFloat( sampleTemperatureName, SysStartupSettings.GetFloat( smKey, sampleTemperatureName, 0.0F ) );
					parameters.SetFloat( columnTemperatureName, SysStartupSettings.GetFloat( smKey, columnTemperatureName, 0.0F ) );
					parameters.SetBoolean( lampOnName, SysStartupSettings.GetBoolean( smKey, lampOnName, true ) );
				}
			}
		}
		
		/// <summary>
		/// Writes seven values; characterizeSeal is not stored, which is why Restore forces it to
		/// false.
		/// </summary>
		public override void Store()
		{
			//
			// Write out registry
			//
			using (RegistryKey smKey = Registry.LocalMachine.CreateSubKey(smKeyName))
			{
				if (smKey != null)
				{	
					SetBoolean( smKey, washName, parameters.GetBoolean( washName ) );
					SetBoolean( smKey, purgeName, parameters.GetBoolean( purgeName ) );
					SetFloat( smKey, washTimeName, parameters.GetFloat( washTimeName ) );
					SetInt( smKey, purgeCyclesName, parameters.GetInt( purgeCyclesName ) );
					SetFloat( smKey, sampleTemperatureName, parameters.GetFloat( sampleTemperatureName ) );
					SetFloat( smKey, columnTemperatureName, parameters.GetFloat( columnTemperatureName ) );
					SetBoolean( smKey, lampOnName, parameters.GetBoolean( lampOnName ) );
				}
			}
		}

		/// <summary>
		/// Returns the id given to the constructor.
		/// </summary>
		public override string ConfigName
		{
			get
			{
				return configName;
			}
		}
	}

	/// <summary>
	/// Holds the startup values in fields whose initializers are the defaults, reached either
	/// directly or through accessors keyed by the same names as the registry values.
	/// </summary>
	public class CompatSMStartupParameters
	{
		public bool washSolvent = true;
		public bool purgeSolvent = true;
		public float washTime = 15F;
		public int purgeCycles = 5;
		public float sampleTemperature = 0.0F;
		public float columnTemperature = 0.0F;
		public bool characterizeSeal = false;
		public bool lampOn = true;

		public CompatSMStartupParameters()
		{
		}

		/// <summary>
		/// Copies every field one by one; a null src throws.
		/// </summary>
		public CompatSMStartupParameters( CompatSMStartupParameters src )
		{
			washSolvent = src.washSolvent;
			purgeSolvent = src.purgeSolvent;
			washTime = src.washTime;
			purgeCycles = src.purgeCycles;
			sampleTemperature = src.sampleTemperature;
			columnTemperature = src.columnTemperature;
			characterizeSeal = src.characterizeSeal;
			lampOn = src.lampOn;
		}

		/// <summary>
		/// Returns -1 for a name it does not know; CompareTo is culture-sensitive and
		/// case-sensitive, and a null name throws.
		/// </summary>
		public float GetFloat( string name )
		{
			float f = -1.0F;
			if ( name.CompareTo( "WashTime" ) == 0 )
				f = washTime;
			if ( name.CompareTo( "SampleTemperature" ) == 0 )
				f = sampleTemperature;
			if ( name.CompareTo( "ColumnTemperature" ) == 0 )
				f = columnTemperature;
			return f;
		}

		/// <summary>
		/// Only PurgeCycles is an integer value; any other name returns -1.
		/// </summary>
		public int GetInt( string name )
		{
			int i = -1;
			if ( name.CompareTo( "PurgeCycles" ) == 0 )
				i = purgeCycles;
			return i;
		}

		/// <summary>
		/// An unknown name returns false, which cannot be told apart from a stored false.
		/// </summary>
		public bool GetBoolean( string name )
		{
			bool sw = false;
			if ( name.CompareTo( "WashSolvent" ) == 0 )
				sw = washSolvent;
			else if ( name.CompareTo( "PurgeSolvent" ) == 0 )
				sw = purgeSolvent;
			else if ( name.CompareTo( "CharacterizeSeal" ) == 0 )
				sw = characterizeSeal;
			else if ( name.CompareTo( "Lamp" ) == 0 )
				sw = lampOn;
			return sw;
		}

		/// <summary>
		/// Names that match no field are ignored without error.
		/// </summary>
		public void SetBoolean( string name, bool sw )
		{
			if ( name.CompareTo( "WashSolvent" ) == 0 )
				washSolvent = sw;
			else if ( name.CompareTo( "PurgeSolvent" ) == 0 )
				purgeSolvent = sw;
			else if ( name.CompareTo( "CharacterizeSeal" ) == 0 )
				characterizeSeal = sw;
			else if ( name.CompareTo( "Lamp" ) == 0 )
				lampOn = sw;
		}

		/// <summary>
		/// Same three float names as GetFloat; any other name changes nothing.
		/// </summary>
		public void SetFloat( string name, float f )
		{
			if ( name.CompareTo( "WashTime" ) == 0 )
				washTime = f;
			else if ( name.CompareTo( "SampleTemperature" ) == 0 )
				sampleTemperature = f;
			else if ( name.CompareTo( "ColumnTemperature" ) == 0 )
				columnTemperature = f;
		}

		public void SetInt( string name, int i )
		{
			if ( name.CompareTo( "PurgeCycles" ) == 0 )
				purgeCycles = i;
		}
	}
}
