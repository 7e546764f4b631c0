/*
 * Builds the About box from the attributes of two assemblies: the one holding this form and the
 * one holding TraceLog. InitializeComponent has to run first, because it creates the labels that
 * the constructor fills. ProductName and Version each fall back to the assembly's own name or
 * version when an attribute is missing or empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Talrelor.DALLENOR.CommonForms
{
	/// <summary>
	/// The About box of the sample manager console: the product name and version of this
	/// plug-in, and the version of the framework it runs on, as their assemblies state them.
	/// </summary>
	public class AboutForm : Form
	{
		private Label productLabel;
		private Label versionLabel;
		private Label frameworkLabel;
		private Label copyrightLabel;
		private Button okButton;
		private IContainer components;

		public AboutForm()
		{
			InitializeComponent();
			Assembly plugIn = typeof(AboutForm).Assembly;
			Assembly framework = typeof(TraceLog).Assembly;
			productLabel.Text = ProductName(plugIn);
			versionLabel.Text = "Version " + Version(plugIn);
			frameworkLabel.Text = ProductName(framework) + " version " + Version(framework);
			AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(plugIn, typeof(AssemblyCopyrightAttribute));
			copyrightLabel.Text = copyright == null ? string.Empty : copyright.Copyright;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private static string ProductName(Assembly assembly)
		{
			AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
			// A missing or empty product attribute gives the assembly's simple name instead.
			return product != null && !string.IsNullOrEmpty(product.Product) ? product.Product : assembly.GetName().Name;
		}

		private static string Version(Assembly assembly)
		{
			AssemblyInformationalVersionAttribute version = (AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyInformationalVersionAttribute));
			if (version == null || string.IsNullOrEmpty(version.InformationalVersion))
			{
				// Falls back to the four-part assembly version, for example 1.2.0.0.
				return assembly.GetName().Version.ToString();
			}
			// Build metadata such as "+1a2b3c" (a source revision) is left out.
			int metadata = version.InformationalVersion.IndexOf('+');
			// For "2.1.0+1a2b3c" the '+' is at index 5, giving "2.1.0"; a string that begins with
			// '+' fails the index check and is kept whole.
			return metadata > 0 ? version.InformationalVersion.Substring(0, metadata) : version.InformationalVersion;
		}

		private void InitializeComponent()
		{
			components = new Container();
			productLabel = new Label();
			versionLabel = new Label();
			frameworkLabel = new Label();
			copyrightLabel = new Label();
			okButton = new Button();
			SuspendLayout();
			productLabel.Font = new Font(Font.FontFamily, 11f, FontStyle.Bold);
			productLabel.Location = new Point(12, 12);
			productLabel.Name = "productLabel";
			productLabel.Size = new Size(336, 24);
			productLabel.TabIndex = 0;
			versionLabel.Location = new Point(12, 42);
			versionLabel.Name = "versionLabel";
			versionLabel.Size = new Size(336, 20);
			versionLabel.TabIndex = 1;
			frameworkLabel.Location = new Point(12, 64);
			frameworkLabel.Name = "frameworkLabel";
			frameworkLabel.Size = new Size(336, 20);
			frameworkLabel.TabIndex = 2;
			copyrightLabel.Location = new Point(12, 86);
			copyrightLabel.Name = "copyrightLabel";
			copyrightLabel.Size = new Size(336, 20);
			copyrightLabel.TabIndex = 3;
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(273, 116);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 4;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = okButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(360, 151);
			Controls.Add(productLabel);
			Controls.Add(versionLabel);
			Controls.Add(frameworkLabel);
			Controls.Add(copyrightLabel);
			Controls.Add(okButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AboutForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About";
			ResumeLayout(false);
		}
	}
}
