using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The plate setup of the sample manager for a data system of another maker: the plate type
	/// in each of the instrument's plate positions (or none), and the order in which the plates
	/// are traversed. It shows the setup read from the instrument's bed layout; OK stores the
	/// plates (SetPlateNames) and then the traversal. When the instrument's plate setup cannot be
	/// reached, the dialog says so and OK is disabled.
	/// </summary>
	public class PlateSetup : Form
	{
		/// <summary>
		/// The name that marks a plate position without a plate in the plate setup.
		/// </summary>
		internal const string NoPlate = "(No Plate)";

		/// <summary>
		/// The plate positions of the sample manager.
		/// </summary>
		private const int PlatePositions = 2;

		/// <summary>
		/// The traversals a plate setup knows, and their texts.
		/// </summary>
		internal static readonly string[] Traversals = new string[] { "HorizontalDiscontinuous", "HorizontalContinuous", "VerticalDiscontinuous", "VerticalContinuous" };
		internal static readonly string[] TraversalTexts = new string[] { "Horizontal, discontinuous", "Horizontal, continuous", "Vertical, discontinuous", "Vertical, continuous" };

		private readonly IEditorManager editor;
		private readonly List<ComboBox> plateBoxes = new List<ComboBox>();

		private Label descriptionLabel;
		private Label traversalLabel;
		private ComboBox plateTraversal;
		private Label errorText;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public PlateSetup(IRemoteSM iRemoteSM)
		{
			Dictionary<int, string> plates = new Dictionary<int, string>();
			string[] plateNames = new string[0];
			string traversal = Traversals[0];
			try
			{
				editor = GetEditor(iRemoteSM);
				if (editor != null)
				{
					editor.ReadPlateSetup();
					plates = ReadBedLayout(editor.BedLayout);
					plateNames = editor.GetPlateNames() ?? new string[0];
					traversal = editor.PlateTraversal;
				}
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "PlateSetup: reading the plate setup");
				editor = null;
			}

			int positions = PlatePositions;
			foreach (int position in plates.Keys)
			{
				positions = Math.Max(positions, position);
			}
			InitializeComponent(positions);
			for (int position = 1; position <= positions; position++)
			{
				string plate;
				FillPlatePosition(plateBoxes[position - 1], plateNames, plates.TryGetValue(position, out plate) ? plate : NoPlate);
			}
			plateTraversal.SelectedIndex = Math.Max(0, Array.IndexOf(Traversals, traversal));

			if (editor == null)
			{
				errorText.Text = "The plate setup of this instrument cannot be reached.";
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// The plate setup of the instrument on the instrument server; null when there is none.
		/// </summary>
		internal static IEditorManager GetEditor(IRemoteSM iRemoteSM)
		{
			if (iRemoteSM == null || Globals.Remote == null)
			{
				return null;
			}
			return Globals.Remote.GetRemoteInterface(iRemoteSM.Name) as IEditorManager;
		}

		/// <summary>
		/// The plate name (PlateDef/Name) in each position of a bed layout
		/// (/BedLayout/Plates/Plate).
		/// </summary>
		private static Dictionary<int, string> ReadBedLayout(string bedLayout)
		{
			Dictionary<int, string> plates = new Dictionary<int, string>();
			if (string.IsNullOrEmpty(bedLayout))
			{
				return plates;
			}
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(bedLayout);
			foreach (XmlNode plate in doc.SelectNodes("/BedLayout/Plates/Plate"))
			{
				XmlNode position = plate.SelectSingleNode("Position");
				XmlNode name = plate.SelectSingleNode("PlateDef/Name");
				int number;
				if (position != null && name != null && int.TryParse(position.InnerText.Trim(), out number) && number > 0)
				{
					plates[number] = name.InnerText.Trim();
				}
			}
			return plates;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lists the plate types in a position's box, with the current one chosen.
		/// </summary>
		private static void FillPlatePosition(ComboBox box, string[] plateNames, string current)
		{
			box.Items.Add(NoPlate);
			foreach (string name in plateNames)
			{
				if (!string.IsNullOrEmpty(name) && !box.Items.Contains(name))
				{
					box.Items.Add(name);
				}
			}
			if (!box.Items.Contains(current))
			{
				box.Items.Add(current);
			}
			box.SelectedItem = current;
		}

		/// <summary>
		/// The dialog with a row (label and plate type box) for each of the given plate positions.
		/// </summary>
		private void InitializeComponent(int positions)
		{
			components = new Container();
			descriptionLabel = new Label();
			traversalLabel = new Label();
			plateTraversal = new ComboBox();
			errorText = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			int shift = (positions - 1) * 28;
			for (int position = 1; position <= positions; position++)
			{
				int top = 44 + (position - 1) * 28;
				Label label = new Label();
				label.Location = new Point(12, top);
				label.Name = "plate" + position + "Label";
				label.Size = new Size(110, 21);
				label.Text = "Plate position " + position + ":";
				label.TextAlign = ContentAlignment.MiddleLeft;
				ComboBox box = new ComboBox();
				box.DropDownStyle = ComboBoxStyle.DropDownList;
				box.Location = new Point(128, top);
				box.Name = "plate" + position;
				box.Size = new Size(214, 21);
				box.TabIndex = position;
				Controls.Add(label);
				Controls.Add(box);
				plateBoxes.Add(box);
			}
			descriptionLabel.Location = new Point(12, 12);
			descriptionLabel.Name = "descriptionLabel";
			descriptionLabel.Size = new Size(330, 20);
			descriptionLabel.TabIndex = 0;
			descriptionLabel.Text = "Plate type in each plate position:";
			descriptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			traversalLabel.Location = new Point(12, 82 + shift);
			traversalLabel.Name = "plateTraversalLabel";
			traversalLabel.Size = new Size(110, 21);
			traversalLabel.Text = "Plate traversal:";
			traversalLabel.TextAlign = ContentAlignment.MiddleLeft;
			plateTraversal.DropDownStyle = ComboBoxStyle.DropDownList;
			plateTraversal.Items.AddRange(TraversalTexts);
			plateTraversal.Location = new Point(128, 82 + shift);
			plateTraversal.Name = "plateTraversal";
			plateTraversal.Size = new Size(214, 21);
			plateTraversal.TabIndex = 20;
			errorText.ForeColor = Color.Red;
			errorText.Location = new Point(12, 110 + shift);
			errorText.Name = "errorText";
			errorText.Size = new Size(330, 32);
			errorText.TabIndex = 21;
			okButton.Location = new Point(186, 146 + shift);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 22;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(267, 146 + shift);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 23;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(354, 181 + shift);
			Controls.Add(descriptionLabel);
			Controls.Add(traversalLabel);
			Controls.Add(plateTraversal);
			Controls.Add(errorText);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "PlateSetup";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Plate Setup";
			ResumeLayout(false);
		}

		/// <summary>
		/// Stores the plate of every position ("(No Plate)" for none), then the traversal.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			Dictionary<int, string> plates = new Dictionary<int, string>();
			for (int i = 0; i < plateBoxes.Count; i++)
			{
				plates.Add(i + 1, plateBoxes[i].SelectedItem == null ? NoPlate : (string)plateBoxes[i].SelectedItem);
			}
			try
			{
				editor.SetPlateNames(plates);
				editor.PlateTraversal = Traversals[Math.Max(0, plateTraversal.SelectedIndex)];
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "PlateSetup: storing the plate setup");
				errorText.Text = "The plate setup could not be stored.";
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
