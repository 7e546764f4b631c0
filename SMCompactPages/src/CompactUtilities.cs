using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Talrelor.DALLENOR.CompactUtilities
{
	/// <summary>
	/// A page that a data system shows for the instrument of one of its systems (SystemName),
	/// whose controls are set from UpdateControlsXml documents.
	/// </summary>
	public class UpdatingPageControl : UserControl
	{
		/// <summary>
		/// The data system's name of the system whose instrument the pages control; the host sets it.
		/// </summary>
		public static string SystemName { get; set; }

		/// <summary>
		/// Gives the page the background of the console's panels, which its controls are drawn on.
		/// </summary>
		public void Initialize()
		{
			ConsoleStyles.ChangeBackground(this, BackgroundStyleType.Panel);
		}

		/// <summary>
		/// Applies an UpdateControlsXml document of this page: each property element sets the
		/// property of that name of the control of that name, its text converted to the property's
		/// type in the invariant culture. Documents of other pages, and controls or properties the
		/// page does not have, are left alone.
		/// </summary>
		public void UpdateUserControls(string controlsXml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(controlsXml);
			if (document.DocumentElement["Name"].InnerText != this.Name)
				return;
			foreach (XmlNode control in document.DocumentElement["ControlsState"].ChildNodes)
			{
				foreach (Control target in this.Controls.Find(control.Name, true))
				{
					foreach (XmlNode property in control.ChildNodes)
					{
						PropertyInfo info = target.GetType().GetProperty(property.Name);
						if (info != null && info.CanWrite)
							info.SetValue(target, TypeDescriptor.GetConverter(info.PropertyType).ConvertFromInvariantString(property.InnerText), null);
					}
				}
			}
		}
	}

	/// <summary>
	/// A page of a data system's wizard. The wizard calls ActivatePage when it shows the page and
	/// DeactivatePage before it leaves it, shows BackString and NextString on its buttons when
	/// UseCustomActionStrings is set, and moves on when the page raises RequestingNextPage.
	/// </summary>
	public class WizardPageControl : UpdatingPageControl
	{
		/// <summary>
		/// The page's answer when the wizard is about to leave it: Cancel keeps the page,
		/// ShouldAbortWizard ends the wizard.
		/// </summary>
		public class PageActivatingEventArgs : CancelEventArgs
		{
			public bool ShouldAbortWizard { get; set; }
		}

		public bool UseCustomActionStrings { get; set; }
		public string BackString { get; set; }
		public string NextString { get; set; }

		/// <summary>
		/// Raised on the page's UI thread when the page asks the wizard for the next page.
		/// </summary>
		public event EventHandler RequestingNextPage;

		public void ActivatePage()
		{
			OnPageActivated(EventArgs.Empty);
		}

		public PageActivatingEventArgs DeactivatePage()
		{
			PageActivatingEventArgs e = new PageActivatingEventArgs();
			OnPageDeactivating(e);
			return e;
		}

		protected virtual void OnPageActivated(EventArgs e)
		{
		}

		protected virtual void OnPageDeactivating(PageActivatingEventArgs e)
		{
		}

		/// <summary>
		/// Asks the wizard for the next page. Called from another thread, the wizard is told on the
		/// page's UI thread; nothing is told once the page is gone.
		/// </summary>
		protected void OnRequestingNextPage(EventArgs e)
		{
			if (this.InvokeRequired)
			{
				try
				{
					this.BeginInvoke(new Action<EventArgs>(OnRequestingNextPage), e);
				}
				catch (InvalidOperationException)
				{
				}
			}
			else if (RequestingNextPage != null)
			{
				RequestingNextPage(this, e);
			}
		}
	}

	/// <summary>
	/// A page of a data system's dialog; its settings take effect when the dialog's OK calls
	/// ApplyChanges.
	/// </summary>
	public class ActionPageControl : UpdatingPageControl
	{
		public virtual void ApplyChanges()
		{
		}
	}
}
