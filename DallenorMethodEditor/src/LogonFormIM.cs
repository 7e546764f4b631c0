/*
 * Asks for a password for a user and domain that are already known. The constructor builds the
 * controls and switches to a compact layout that hides the user and domain fields and shows the
 * credential label instead. setDomains fills the domain list, the user name and that label. The
 * Logon button, or Enter in the password box, copies user, domain and password into the parent set
 * by SetParent and closes the form with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Password prompt for a known domain user. SetParent must be called before Logon is pressed,
    /// because the entered values are copied into the parent.
    /// </summary>
    public class LogonFormIM : Form
    {
        private Label userNameLabel;
        private Label passwordLabel;
        private Label domainNameLabel;
        private TextBox userNameText;
        private TextBox passwordText;
        private Button logonButton;
        private ComboBox domainNameCombo;
        private Button cancelButton;
        private IContainer components;
        private Label lbl_cred;
        private Label lbl_infopass;
        /// <summary>
        /// Receives UserName, Password and DomainName when Logon is pressed.
        /// </summary>
        private DallenorMethodEditor parent;
        private bool showSmall = true;

        // Methods
        public LogonFormIM()
        {
            this.InitializeComponent();
            // showSmall is always true, so the compact layout is always used.
            if (showSmall)
            {
                setSmall();
            }
        }

        private void setSmall()
        {
            // The compact form is 246 by 156 pixels.
            this.Width = 246;
            this.Height = 156;

            passwordLabel.Location = new Point(12, 63);
            passwordText.Location = new Point(71, 60);
            passwordText.Width = 157;
            // These controls are hidden and disabled, and the two labels that InitializeComponent
            // creates hidden and disabled are shown in their place.
            userNameLabel.Visible = false;
            userNameText.Enabled = false;
            userNameText.Visible = false;
            domainNameCombo.Enabled = false;
            domainNameCombo.Visible = false;
            domainNameLabel.Visible = false;
            lbl_cred.Enabled = true;
            lbl_cred.Visible = true;
            lbl_infopass.Enabled = true;
            lbl_infopass.Visible = true;
            // The buttons move up to y 90 so they fit inside the 156-pixel compact height.
            logonButton.Location = new Point(12, 90);
            logonButton.Size = new Size(100, 22);
            cancelButton.Location = new Point(128, 90);
            cancelButton.Size = new Size(100, 22);

            // At construction both fields are still empty, so this shows just "\" until setDomains
            // rewrites it.
            lbl_cred.Text = string.Format("{0}\\{1}", this.domainNameCombo.Text, this.userNameText.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.userNameLabel = new Label();
            this.passwordLabel = new Label();
            this.domainNameLabel = new Label();
            this.userNameText = new TextBox();
            this.passwordText = new TextBox();
            this.logonButton = new Button();
            this.domainNameCombo = new ComboBox();
            this.cancelButton = new Button();
            this.lbl_infopass = new Label();
            this.lbl_cred = new Label();
            base.SuspendLayout();
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Location = new Point(32, 41);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new Size(60, 13);
            this.userNameLabel.TabIndex = 0;
            this.userNameLabel.Text = "User Name";
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new Point(32, 83);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new Size(53, 13);
            this.passwordLabel.TabIndex = 1;
            this.passwordLabel.Text = "Password";
            this.domainNameLabel.AutoSize = true;
            this.domainNameLabel.Location = new Point(32, 125);
            this.domainNameLabel.Name = "domainNameLabel";
            this.domainNameLabel.Size = new Size(74, 13);
            this.domainNameLabel.TabIndex = 3;
            this.domainNameLabel.Text = "Domain Name";
            this.userNameText.Location = new Point(159, 37);
            this.userNameText.Name = "userNameText";
            this.userNameText.Size = new Size(125, 20);
            this.userNameText.TabIndex = 4;
            this.passwordText.Location = new Point(159, 79);
            this.passwordText.Name = "passwordText";
            this.passwordText.Size = new Size(125, 20);
            this.passwordText.TabIndex = 5;
            this.passwordText.UseSystemPasswordChar = true;
            this.passwordText.KeyUp += new KeyEventHandler(this.passwordText_KeyUp);
            this.logonButton.Location = new Point(44, 184);
            this.logonButton.Name = "logonButton";
            this.logonButton.Size = new Size(100, 22);
            this.logonButton.TabIndex = 8;
            this.logonButton.Text = "Logon";
            this.logonButton.UseVisualStyleBackColor = true;
            this.logonButton.Click += new EventHandler(this.logonButton_Click);
            this.domainNameCombo.FormattingEnabled = true;
            this.domainNameCombo.Location = new Point(159, 122);
            this.domainNameCombo.Name = "domainNameCombo";
            this.domainNameCombo.Size = new Size(125, 21);
            this.domainNameCombo.TabIndex = 10;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(170, 184);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(100, 22);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.lbl_infopass.AutoSize = true;
            this.lbl_infopass.Enabled = false;
            this.lbl_infopass.Location = new Point(12, 9);
            this.lbl_infopass.Name = "lbl_infopass";
            this.lbl_infopass.Size = new Size(147, 13);
            this.lbl_infopass.TabIndex = 12;
            this.lbl_infopass.Text = "Please enter the password for";
            this.lbl_infopass.Visible = false;
            this.lbl_cred.AutoSize = true;
            this.lbl_cred.Enabled = false;
            this.lbl_cred.Location = new Point(12, 33);
            this.lbl_cred.Name = "lbl_cred";
            this.lbl_cred.Size = new Size(126, 13);
            this.lbl_cred.TabIndex = 14;
            this.lbl_cred.Text = "THISCOMPUTER\\Guest";
            this.lbl_cred.Visible = false;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(316, 244);
            base.Controls.Add(this.lbl_cred);
            base.Controls.Add(this.lbl_infopass);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.domainNameCombo);
            base.Controls.Add(this.logonButton);
            base.Controls.Add(this.passwordText);
            base.Controls.Add(this.userNameText);
            base.Controls.Add(this.domainNameLabel);
            base.Controls.Add(this.passwordLabel);
            base.Controls.Add(this.userNameLabel);
            base.Name = "LogonFormIM";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Dallenor UPLC Logon";
            base.TopMost = true;
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void logonButton_Click(object sender, EventArgs e)
        {
            // The user and domain fields are hidden in the compact layout, so their values are the
            // ones passed to setDomains.
            parent.UserName = userNameText.Text;
            parent.Password = passwordText.Text;
            parent.DomainName = domainNameCombo.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        public void SetParent(DallenorMethodEditor inParent)
        {
            this.parent = inParent;
        }

        public void setDomains( string[] domainCache, string currentDomainName, string currentUserName)
        {
            // AddRange appends to the existing items, so calling setDomains twice lists each
            // domain twice.
            domainNameCombo.Items.AddRange(domainCache);
            // The combo keeps its default editable style, so the domain given here does not have
            // to be one of domainCache.
            domainNameCombo.Text = currentDomainName;
            userNameText.Text = currentUserName;
            // For example, domain "D1" and user "U1" show as "D1\U1".
            this.lbl_cred.Text = string.Format("{0}\\{1}", this.domainNameCombo.Text, this.userNameText.Text);
        }

        private void passwordText_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the password box acts as Logon.
            if (e.KeyCode == Keys.Return)
            {
                logonButton_Click(null, null);
            }
        }
    }
}
