/*
 * A resizable list of instrument properties. SetInstrumentCaption fills the bold heading, and
 * SetData rebuilds the rows from an XML string, one row per Property element with its category,
 * name, text and units. The anchors let the list grow with the window while Close stays at the
 * bottom right. Close is both AcceptButton and CancelButton, so Enter and Escape both close the
 * form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Talrelor.DALLENOR.CommonForms
{
	/// <summary>
	/// The maintenance summary of an instrument: the Property elements of a
	/// &lt;Properties&gt; document (category, name, value, units) as a list.
	/// </summary>
	public class SummaryForm : Form
	{
		private Label instrumentCaption;
		private ListView propertyList;
		private ColumnHeader categoryColumn;
		private ColumnHeader nameColumn;
		private ColumnHeader valueColumn;
		private ColumnHeader unitsColumn;
		private Button closeButton;
		private IContainer components;

		public SummaryForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The instrument the summary is of, shown above the list.
		/// </summary>
		public void SetInstrumentCaption(string caption)
		{
			instrumentCaption.Text = caption == null ? string.Empty : caption;
		}

		/// <summary>
		/// Shows the properties of the document, e.g.
		/// &lt;Properties name="SM"&gt;&lt;Property category="Counters" name="Injections" units=""&gt;12&lt;/Property&gt;&lt;/Properties&gt;.
		/// A document that cannot be read leaves the list empty with a line saying so.
		/// </summary>
		public void SetData(string xml)
		{
			// EndUpdate sits in finally, so every early return and any failure after BeginUpdate
			// still lets the list redraw.
			propertyList.BeginUpdate();
			try
			{
				propertyList.Items.Clear();
				if (string.IsNullOrEmpty(xml))
				{
					// A null or empty string leaves the list empty without the error row.
					return;
				}
				XmlDocument doc = new XmlDocument();
				// With no resolver, external entities and DTDs are not fetched while loading.
				doc.XmlResolver = null;
				try
				{
					doc.LoadXml(xml);
				}
				catch (XmlException)
				{
					propertyList.Items.Add(new ListViewItem(new string[] { string.Empty, "The summary could not be read.", string.Empty, string.Empty }));
					return;
				}
				// "//Property" finds Property elements at any depth, not only under the root, and
				// GetAttribute gives an empty string for a missing attribute.
				foreach (XmlElement property in doc.SelectNodes("//Property"))
				{
					propertyList.Items.Add(new ListViewItem(new string[] {
						property.GetAttribute("category"), property.GetAttribute("name"), property.InnerText, property.GetAttribute("units") }));
				}
			}
			finally
			{
				propertyList.EndUpdate();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			instrumentCaption = new Label();
			propertyList = new ListView();
			categoryColumn = new ColumnHeader();
			nameColumn = new ColumnHeader();
			valueColumn = new ColumnHeader();
			unitsColumn = new ColumnHeader();
			closeButton = new Button();
			SuspendLayout();
			instrumentCaption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			instrumentCaption.Font = new Font(Font, FontStyle.Bold);
			instrumentCaption.Location = new Point(12, 12);
			instrumentCaption.Name = "instrumentCaption";
			instrumentCaption.Size = new Size(536, 20);
			instrumentCaption.TabIndex = 0;
			instrumentCaption.TextAlign = ContentAlignment.MiddleLeft;
			categoryColumn.Text = "Category";
			categoryColumn.Width = 130;
			nameColumn.Text = "Name";
			nameColumn.Width = 200;
			valueColumn.Text = "Value";
			valueColumn.Width = 120;
			unitsColumn.Text = "Units";
			unitsColumn.Width = 70;
			propertyList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			propertyList.Columns.AddRange(new ColumnHeader[] { categoryColumn, nameColumn, valueColumn, unitsColumn });
			propertyList.FullRowSelect = true;
			propertyList.GridLines = true;
			propertyList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			propertyList.Location = new Point(12, 38);
			propertyList.MultiSelect = false;
			propertyList.Name = "propertyList";
			propertyList.Size = new Size(536, 320);
			propertyList.TabIndex = 1;
			propertyList.View = View.Details;
			closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			closeButton.DialogResult = DialogResult.Cancel;
			closeButton.Location = new Point(473, 368);
			closeButton.Name = "closeButton";
			closeButton.Size = new Size(75, 23);
			closeButton.TabIndex = 2;
			closeButton.Text = "Close";
			closeButton.UseVisualStyleBackColor = true;
			AcceptButton = closeButton;
			CancelButton = closeButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(560, 403);
			Controls.Add(instrumentCaption);
			Controls.Add(propertyList);
			Controls.Add(closeButton);
			MinimizeBox = false;
			Name = "SummaryForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Maintenance Summary";
			ResumeLayout(false);
		}
	}
}
