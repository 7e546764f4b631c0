using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Talrelor.DALLENOR;

namespace DallenorAAOLogin
{
    /// <summary>
    /// Password prompt for the user in the service settings. Logon stores the password and asks
    /// the service to log that user on; the form closes once the service reports no error, and
    /// otherwise shows the service's error text and stays open for another try.
    /// </summary>
    public class LogonForm2 : Form
    {
        private Label passwordLabel;
        private TextBox userNameText;
        private TextBox passwordText;
        private Button logonButton;
        private ComboBox domainNameCombo;
        private Button cancelButton;
        private IContainer components;
        private Label lbl_cred;
        private Label lbl_infopass;
        private Label lbl_error;

        // Methods
        public LogonForm2()
        {
            this.InitializeComponent();
            // DomainCache fills the hidden combo's list, but the Text set next decides the domain
            // that is sent, even when it is not in the cache.
            domainNameCombo.Items.AddRange(AAORegManager.DomainCache);
            domainNameCombo.Text = AAORegManager.Domain;
            userNameText.Text = AAORegManager.UserName;
            this.lbl_cred.Text = string.Format("{0}\\{1}", this.domainNameCombo.Text, this.userNameText.Text);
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
            this.passwordLabel = new Label();
            this.userNameText = new TextBox();
            this.passwordText = new TextBox();
            this.logonButton = new Button();
            this.domainNameCombo = new ComboBox();
            this.cancelButton = new Button();
            this.lbl_infopass = new Label();
            this.lbl_cred = new Label();
            this.lbl_error = new Label();
            base.SuspendLayout();
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new Point(12, 63);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new Size(53, 13);
            this.passwordLabel.TabIndex = 1;
            this.passwordLabel.Text = "Password";
            this.userNameText.Name = "userNameText";
            this.userNameText.Visible = false;
            this.passwordText.Location = new Point(71, 60);
            this.passwordText.Name = "passwordText";
            this.passwordText.Size = new Size(157, 20);
            this.passwordText.TabIndex = 5;
            this.passwordText.UseSystemPasswordChar = true;
            this.passwordText.KeyUp += new KeyEventHandler(this.passwordText_KeyUp);
            this.lbl_error.ForeColor = Color.Red;
            this.lbl_error.Location = new Point(12, 86);
            this.lbl_error.Name = "lbl_error";
            this.lbl_error.Size = new Size(216, 40);
            this.lbl_error.TabIndex = 6;
            this.logonButton.Location = new Point(12, 130);
            this.logonButton.Name = "logonButton";
            this.logonButton.Size = new Size(100, 22);
            this.logonButton.TabIndex = 8;
            this.logonButton.Text = "Logon";
            this.logonButton.UseVisualStyleBackColor = true;
            this.logonButton.Click += new EventHandler(this.logonButton_Click);
            this.domainNameCombo.Name = "domainNameCombo";
            this.domainNameCombo.Visible = false;
            this.cancelButton.Location = new Point(128, 130);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(100, 22);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            this.lbl_infopass.AutoSize = true;
            this.lbl_infopass.Location = new Point(12, 9);
            this.lbl_infopass.Name = "lbl_infopass";
            this.lbl_infopass.Size = new Size(147, 13);
            this.lbl_infopass.TabIndex = 12;
            this.lbl_infopass.Text = "Please enter the password for";
            this.lbl_cred.AutoSize = true;
            this.lbl_cred.Location = new Point(12, 33);
            this.lbl_cred.Name = "lbl_cred";
            this.lbl_cred.Size = new Size(126, 13);
            this.lbl_cred.TabIndex = 14;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(240, 164);
            base.Controls.Add(this.lbl_error);
            base.Controls.Add(this.lbl_cred);
            base.Controls.Add(this.lbl_infopass);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.domainNameCombo);
            base.Controls.Add(this.logonButton);
            base.Controls.Add(this.passwordText);
            base.Controls.Add(this.userNameText);
            base.Controls.Add(this.passwordLabel);
            base.Name = "LogonForm2";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Dallenor UPLC Logon";
            base.TopMost = true;
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void logonButton_Click(object sender, EventArgs e)
        {
            lbl_error.Text = string.Empty;
            // AddCred runs first, so the password stays stored even when the send fails or the
            // service reports an error. IsError is read only after SendCommand returns true; a
            // false return shows a fixed message instead.
            AAORegManager.AddCred(domainNameCombo.Text, userNameText.Text, passwordText.Text);
            if (!AAOServiceControl.SendCommand(SvcCmd.LOGON, 60))
            {
                lbl_error.Text = "Dallenor AAO Service is not responding.";
            }
            else if (AAORegManager.IsError)
            {
                lbl_error.Text = AAORegManager.ErrorText;
            }
            else
            {
                this.Close();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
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
