/*
 * Modal DevExpress form that collects the vault server address, login and password, and exposes
 * them through the server, login and password properties. OK and Cancel set the dialog result. As
 * AcceptButton and CancelButton they also answer Enter and Escape, and with no control box those
 * are the only ways to close the form. Tab order starts at the login box, and the password box
 * masks its input.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MessageCenter.EnterpriseVault
{
    public class CredentialsDialog : XtraForm
	{
        public string server
        {
            get
            {
                return this._server.Text;
            }
            set
            {
                this._server.Text = value;
            }
        }

        public string login
        {
            get
            {
                return this._login.Text;
            }
            set
            {
                this._login.Text = value;
            }
        }

        /// <summary>
        /// Read-only, so callers can prefill server and login but never the password.
        /// </summary>
        public string password
        {
            get
            {
                return this._password.Text;
            }
        }

        #region Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label14;
        private TextEdit _login;
        private SimpleButton IgnoreButton;
        private SimpleButton OKButton;
        private System.Windows.Forms.Label label1;
        private TextEdit _password;
        private System.Windows.Forms.Label label2;
        private TextEdit _server;
        private DevExpress.XtraEditors.PictureEdit pictureEdit1;

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null and only the base
        /// disposal runs.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CredentialsDialog));
            this.label14 = new System.Windows.Forms.Label();
            this._login = new DevExpress.XtraEditors.TextEdit();
            this.IgnoreButton = new DevExpress.XtraEditors.SimpleButton();
            this.OKButton = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new System.Windows.Forms.Label();
            this._password = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new System.Windows.Forms.Label();
            this._server = new DevExpress.XtraEditors.TextEdit();
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this._login.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._server.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(82, 54);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(32, 13);
            this.label14.TabIndex = 56;
            this.label14.Text = "Login";
            // 
            // _login
            // 
            this._login.Location = new System.Drawing.Point(82, 73);
            this._login.Name = "_login";
            this._login.Size = new System.Drawing.Size(273, 20);
            this._login.TabIndex = 0;
            // 
            // IgnoreButton
            // 
            this.IgnoreButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.IgnoreButton.Location = new System.Drawing.Point(263, 151);
            this.IgnoreButton.Name = "IgnoreButton";
            this.IgnoreButton.Size = new System.Drawing.Size(92, 23);
            this.IgnoreButton.TabIndex = 3;
            this.IgnoreButton.Text = "Cancel";
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(165, 151);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(92, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(82, 99);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 58;
            this.label1.Text = "Password";
            // 
            // _password
            // 
            this._password.Location = new System.Drawing.Point(82, 118);
            this._password.Name = "_password";
            this._password.Properties.PasswordChar = '*';
            this._password.Size = new System.Drawing.Size(273, 20);
            this._password.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(82, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(158, 13);
            this.label2.TabIndex = 60;
            this.label2.Text = "Enterprise Vault server address";
            // 
            // _server
            // 
            this._server.Location = new System.Drawing.Point(82, 28);
            this._server.Name = "_server";
            this._server.Size = new System.Drawing.Size(273, 20);
            this._server.TabIndex = 59;
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.EditValue = ((object)(resources.GetObject("pictureEdit1.EditValue")));
            this.pictureEdit1.Location = new System.Drawing.Point(12, 12);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.AllowFocused = false;
            this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureEdit1.Properties.Appearance.ForeColor = System.Drawing.Color.Transparent;
            this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit1.Properties.Appearance.Options.UseForeColor = true;
            this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit1.Properties.ReadOnly = true;
            this.pictureEdit1.Properties.ShowMenu = false;
            this.pictureEdit1.ShowToolTips = false;
            this.pictureEdit1.Size = new System.Drawing.Size(54, 53);
            this.pictureEdit1.TabIndex = 61;
            // 
            // CredentialsDialog
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.IgnoreButton;
            this.ClientSize = new System.Drawing.Size(383, 193);
            this.ControlBox = false;
            this.Controls.Add(this.pictureEdit1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._server);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._password);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.IgnoreButton);
            this.Controls.Add(this.label14);
            this.Controls.Add(this._login);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CredentialsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Enterprise Vault credentials";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this._login.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public CredentialsDialog()
        {
            InitializeComponent();
        }
	}
}
