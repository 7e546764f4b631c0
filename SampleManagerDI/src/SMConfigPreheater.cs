using System;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The column preheater configuration: whether an active preheater is fitted to the column
	/// heater. The dialog shows the setting of the instrument's configuration; OK sends a changed
	/// one.
	/// </summary>
	public class SMConfigPreheater : RadioParameterForm
	{
		private IRemoteSM iRemoteSM;
		private int originalSetting;

		public SMConfigPreheater(IRemoteSM iRemoteSM)
			: base(SMGlobals.HelpFile, null)
		{
			this.iRemoteSM = iRemoteSM;
			Name = "SMConfigPreheater";
			Text = "Column Preheater";
			// The options in the order of ServerLibEnum.PreheaterSet.
			Option1 = Resources.GetString("SMSchematicForm_NoActivePreheater");
			Option2 = Resources.GetString("SMSchematicForm_ActivePreheater");
			try
			{
				XmlDocument config = new XmlDocument();
				config.LoadXml(iRemoteSM.AutosamplerConfig);
				originalSetting = config.DocumentElement["PreheaterSetting"].InnerText != "0" ? 1 : 0;
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "SMConfigPreheater: reading the configuration");
			}
			Setting = originalSetting;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (DialogResult == DialogResult.OK && Setting != originalSetting)
				iRemoteSM.SetPreheater((ServerLibEnum.PreheaterSet)Setting);
			base.OnFormClosed(e);
		}
	}
}
