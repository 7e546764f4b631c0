/*
 * Holds three integers, four floats and two strings as public fields, with no behavior.
 */
using System.Windows.Forms;
using System.Security;
using System.Xml.XPath;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// Being a struct, assignment copies every field.
	/// </summary>
	public struct WElevShelfData
	{
		public int m_ID;
		public int m_LedLoc;
		public float m_plateSize;
		public float m_location;
		public float m_platetop;
		public float m_shelftop;
		public int m_samplesRemaining;
		public string m_plateType;
		public string m_reference;
	}
}
