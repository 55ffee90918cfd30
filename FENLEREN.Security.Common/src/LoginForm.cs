/*
 * Shows a Windows Forms login dialog that collects a user name, a password and, when the
 * MultiSystem app setting is "ON", a system picked from a list of connection-string names. It
 * passes these to SecurityClient.Login and records whether the login succeeded. The constructor
 * fills in the user name from the current Windows identity. Load decides the mode and fills the
 * list, so LogingFormMode stays Simple until the form has loaded. Callers set UIType and
 * SelectedSystemName before showing the dialog, then read LoginSucceed and SelectedSystemName
 * after it closes.
 */
namespace FENLEREN.Security.Common
{
    using FENLEREN.Infra.Common.Utils;
    using FENLEREN.Infra.UI.Messages;
    using System;
    using System.Configuration;
    using System.Drawing;
    using System.Windows.Forms;

    internal class LoginForm : Form
    {
       /// <summary>
       /// Works as both input and output. A value set before the form loads preselects that system
       /// and locks the list in SelectSystem mode. Every login click then overwrites it with the
       /// current selection, or with "" in Simple mode.
       /// </summary>
       public string SelectedSystemName;
        private PictureBox PictureBox1;
        private Label lblStar;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblUserName;
        private TextBox txtUserName;
        private Button btnCancel;
        private Button btnLogin;
        private ErrorProvider errProvider;
        /// <summary>
        /// Becomes true only when SecurityClient.Login reports success; LoginSucceed exposes it
        /// after the dialog closes.
        /// </summary>
        private bool _LoginSucceed;
        /// <summary>
        /// Number of the current login attempt, starting at 1. A failure while it equals 3 closes
        /// the form. Clicks with an empty user name do not advance it.
        /// </summary>
        private int _Counter;
        private ComboBox cmbSystemNamesList;
        private Label lblSystemName;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Stays Simple until LoginForm_Load reads the MultiSystem setting, so members that branch
        /// on it see Simple before the form loads.
        /// </summary>
        private LogingFormType LogingFormMode = LogingFormType.Simple;
        /// <summary>
        /// Source of the system list and of the connection string looked up by the selected system
        /// name.
        /// </summary>
        private ConnectionStringSettingsCollection _ConnectionStrings;

        /// <summary>
        /// InitializeComponent must run first because it creates txtUserName, which is filled right
        /// after. A null collection falls back to the application's configured connection strings.
        /// </summary>
        public LoginForm(ConnectionStringSettingsCollection connectionStrings)
        {
            InitializeComponent();
            if(connectionStrings == null)
                _ConnectionStrings = ConfigurationManager.ConnectionStrings;
            else
                _ConnectionStrings = connectionStrings;
            txtUserName.Text = GetCurrentUserLoginName();
            _LoginSucceed = false;
            _Counter = 1;
        }

        /// <summary>
        /// Defaults to Persian, which matches the texts and right-to-left layout built by
        /// InitializeComponent, so no relayout is needed until the language changes.
        /// </summary>
        UILanguageType m_UIType = UILanguageType.Persian;
        [System.ComponentModel.DefaultValue(UILanguageType.Persian)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public UILanguageType UIType
        {
            get
            {
                return m_UIType;
            }
            set
            {
                // Skipping an unchanged value matters because SetUIControls mirrors control
                // positions on every call. Two calls in a row would flip the layout back while the
                // language stayed the same.
                if (m_UIType == value)
                    return;
                m_UIType = value;
                this.SetUIControls();
            }
        }

        /// <summary>
        /// Sets right-to-left direction and captions for the chosen language, then mirrors every
        /// input control, label and button horizontally within the client area.
        /// </summary>
        private void SetUIControls()
        {

            switch (m_UIType)
            {
                case UILanguageType.Persian:
                    {
                        this.RightToLeft = RightToLeft.Yes;
                        this.Text = "فرم ورود کاربران";

                        this.txtUserName.RightToLeft = RightToLeft.Yes;
                        this.txtPassword.RightToLeft = RightToLeft.Yes;
                        this.cmbSystemNamesList.RightToLeft = RightToLeft.Yes;
                        this.lblStar.RightToLeft = RightToLeft.Yes;

                        this.lblUserName.RightToLeft = RightToLeft.Yes;
                        this.lblUserName.Text = "نام کاربر";
                        this.lblPassword.RightToLeft = RightToLeft.Yes;
                        this.lblPassword.Text = "رمز عبور";
                        this.lblSystemName.RightToLeft = RightToLeft.Yes;
                        this.lblSystemName.Text = "سيستم";

                        this.btnLogin.RightToLeft = RightToLeft.Yes;
                        this.btnLogin.Text = "ورود به سيستم";
                        this.btnCancel.RightToLeft = RightToLeft.Yes;
                        this.btnCancel.Text = "انصراف";

                        this.errProvider.RightToLeft = false;
                    }
                    break;

                case UILanguageType.English:
                    {
                        this.RightToLeft = RightToLeft.No;
                        this.Text = "Login Form";

                        this.txtUserName.RightToLeft = RightToLeft.No;
                        this.txtPassword.RightToLeft = RightToLeft.No;
                        this.cmbSystemNamesList.RightToLeft = RightToLeft.No;
                        this.lblStar.RightToLeft = RightToLeft.No;

                        this.lblUserName.RightToLeft = RightToLeft.No;
                        this.lblUserName.Text = "Username";
                        this.lblPassword.RightToLeft = RightToLeft.No;
                        this.lblPassword.Text = "Password";
                        this.lblSystemName.RightToLeft = RightToLeft.No;
                        this.lblSystemName.Text = "System";

                        this.btnLogin.RightToLeft = RightToLeft.No;
                        this.btnLogin.Text = "Login";
                        this.btnCancel.RightToLeft = RightToLeft.No;
                        this.btnCancel.Text = "Cancel";

                        this.errProvider.RightToLeft =true;
                    }
                    break;
            }
            // Left = ClientSize.Width - Right reflects each control across the form's width. For
            // txtUserName (Left 6, Width 210, client width 320) the new Left is 320 - 216 = 104.
            // Applying it again gives 320 - 314 = 6.
            this.btnLogin.Left = this.ClientSize.Width - this.btnLogin.Right;
            this.btnCancel.Left = this.ClientSize.Width - this.btnCancel.Right;
            this.txtUserName.Left = this.ClientSize.Width - this.txtUserName.Right;
            this.txtPassword.Left = this.ClientSize.Width - this.txtPassword.Right;
            this.cmbSystemNamesList.Left = this.ClientSize.Width - this.cmbSystemNamesList.Right;
            this.lblPassword.Left = this.ClientSize.Width - this.lblPassword.Right;
            this.lblSystemName.Left = this.ClientSize.Width - this.lblSystemName.Right;
            this.lblUserName.Left = this.ClientSize.Width - this.lblUserName.Right;
            this.lblStar.Left = this.ClientSize.Width - this.lblStar.Right;
        }

        /// <summary>
        /// Uses the application's configured connection strings, because the chained constructor
        /// receives null.
        /// </summary>
        public LoginForm():this(null)
        {
        }

        /// <summary>
        /// components owns the ErrorProvider, so it is disposed here along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the Persian, right-to-left layout at a 320x224 client size. The password box gets
        /// TabIndex 0, so it takes focus first. AcceptButton routes Enter to btnLogin, and
        /// btnCancel closes the dialog through DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.PictureBox1 = new PictureBox();
            this.lblStar = new Label();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.lblUserName = new Label();
            this.txtUserName = new TextBox();
            this.btnCancel = new Button();
            this.btnLogin = new Button();
            this.errProvider = new ErrorProvider(this.components);
            this.lblSystemName = new Label();
            this.cmbSystemNamesList = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            base.SuspendLayout();
            this.PictureBox1.Dock = DockStyle.Top;
            this.PictureBox1.Image = (Image)resources.GetObject("PictureBox1.Image");
            this.PictureBox1.Location = new Point(0, 0);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new Size(320, 62);
            this.PictureBox1.TabIndex = 15;
            this.PictureBox1.TabStop = false;
            this.lblStar.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.lblStar.ForeColor = Color.OrangeRed;
            this.lblStar.Location = new Point(222, 90);
            this.lblStar.Name = "lblStar";
            this.lblStar.Size = new Size(12, 12);
            this.lblStar.TabIndex = 14;
            this.lblStar.Text = "*";
            this.lblPassword.Location = new Point(232, 126);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(62, 14);
            this.lblPassword.TabIndex = 13;
            this.lblPassword.Text = "رمز عبور";
            this.txtPassword.Location = new Point(6, 122);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(210, 21);
            this.txtPassword.TabIndex = 0;
            this.txtPassword.TextAlign = HorizontalAlignment.Center;
            this.lblUserName.Location = new Point(234, 88);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new Size(62, 14);
            this.lblUserName.TabIndex = 12;
            this.lblUserName.Text = "نام کاربر";
            this.txtUserName.Location = new Point(6, 84);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(210, 21);
            this.txtUserName.TabIndex = 4;
            this.txtUserName.TextAlign = HorizontalAlignment.Center;
            this.txtUserName.TextChanged += new EventHandler(this.txtUserName_TextChanged);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.System;
            this.btnCancel.Location = new Point(6, 193);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(82, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "انصراف";
            this.btnLogin.FlatStyle = FlatStyle.System;
            this.btnLogin.Location = new Point(92, 193);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(92, 24);
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Text = "ورود به سيستم";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            this.errProvider.ContainerControl = this;
            this.lblSystemName.Location = new Point(232, 165);
            this.lblSystemName.Name = "lblSystemName";
            this.lblSystemName.Size = new Size(62, 14);
            this.lblSystemName.TabIndex = 16;
            this.lblSystemName.Text = "سيستم";
            this.cmbSystemNamesList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSystemNamesList.FormattingEnabled = true;
            this.cmbSystemNamesList.Location = new Point(6, 158);
            this.cmbSystemNamesList.Name = "cmbSystemNamesList";
            this.cmbSystemNamesList.Size = new Size(210, 21);
            this.cmbSystemNamesList.TabIndex = 1;
            this.AcceptButton = this.btnLogin;
            this.AutoScaleBaseSize = new Size(5, 14);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(320, 224);
            base.Controls.Add(this.cmbSystemNamesList);
            base.Controls.Add(this.lblSystemName);
            base.Controls.Add(this.lblStar);
            base.Controls.Add(this.lblPassword);
            base.Controls.Add(this.txtPassword);
            base.Controls.Add(this.lblUserName);
            base.Controls.Add(this.txtUserName);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnLogin);
            base.Controls.Add(this.PictureBox1);
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "LoginForm";
            this.RightToLeft = RightToLeft.Yes;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "فرم ورود کاربران";
            base.Load += new EventHandler(this.LoginForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Runs the form as a standalone application. Windows Forms requires the single-threaded
        /// apartment that STAThread sets.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new LoginForm());
        }

        public bool LoginSucceed
        {
            get
            {
                return this._LoginSucceed;
            }
        }

        /// <summary>
        /// With an empty user name, shows an error on the field without calling the server or
        /// counting an attempt. Otherwise it logs in through a new SecurityClient and closes on
        /// success. A failure shows the server's message, or closes on the third failure.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (this.txtUserName.Text == "")
            {
                switch (this.m_UIType)
                {
                    case UILanguageType.English:
                        {
                            this.errProvider.SetError(this.txtUserName, "Please enter your username");
                        }
                        break;

                    case UILanguageType.Persian:
                        {
                            this.errProvider.SetError(this.txtUserName, "لطفا نام کاربر خود را وارد نمانيد");
                        }
                        break;
                }
            }
            else
            {
                SecurityClient client = new SecurityClient();
                // Passes the form's language to the client so the server returns messages in the
                // same language.
                client.UiType = m_UIType;
                BooleanResult result;
                // In SelectSystem mode the connection string of the chosen system is sent too, and
                // on success the client also stores it in the session.
                if (LogingFormMode == LogingFormType.SelectSystem)
                    result = client.Login(this.txtUserName.Text, this.txtPassword.Text, this.GetSelectedSystemConnectionString());
                else
                    result = client.Login(this.txtUserName.Text, this.txtPassword.Text);

                // BooleanResult is used directly as a condition, so it converts to bool here.
                if (result)
                {
                    this._LoginSucceed = true;
                    base.Close();
                }
                else
                {
                    // Example: failures on attempts 1 and 2 show the server message and raise the
                    // counter to 2, then 3. A failure on attempt 3 shows the permission message
                    // and closes the form with LoginSucceed still false.
                    if (this._Counter == 3)
                    {
                        switch (this.m_UIType)
                        {
                            case UILanguageType.English:
                                {
                                    System.Windows.Forms.MessageBox.Show("You don't have permission to login");
                                }
                                break;

                            case UILanguageType.Persian:
                                {
                                    FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage("شما مجوز ورود به سيستم را نداريد");
                                }
                                break;
                        }
                        base.Close();
                    }
                    else
                    {
                        // Persian messages go through the FENLEREN message box; English ones use
                        // the standard Windows Forms box.
                        if (m_UIType == UILanguageType.Persian)
                            FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage(result.Message);
                        else
                            System.Windows.Forms.MessageBox.Show(result.Message);
                    }
                }
                // Also runs after a success, but the form is already closing by then, so only
                // failed attempts matter.
                this._Counter++;
            }
            // Runs after every click, including one rejected for an empty user name, so
            // SelectedSystemName always reflects the current mode and selection.
            SelectedSystemName = GetSelectedSystemName();
        }

        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            // Clears the empty-user-name error as soon as the user types.
            this.errProvider.SetError(this.txtUserName, "");
        }

        /// <summary>
        /// Returns only the part after the last backslash of the Windows identity name, for example
        /// "DOMAIN\name" becomes "name". A name without a backslash is kept whole. Any exception
        /// leaves the result as "".
        /// </summary>
        private string GetCurrentUserLoginName()
        {
            string userName = "";
            try
            {
                userName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                string[] nameParts = userName.Split('\\');
                if (nameParts.Length > 0)
                    userName = nameParts[nameParts.Length - 1];
            }
            catch
            {
            }

            return userName;
        }

        /// <summary>
        /// Decides the mode from the MultiSystem app setting; the check is case-insensitive because
        /// the value is upper-cased. Simple mode hides the system row and moves both buttons up to
        /// y 168. Finally it applies any preset SelectedSystemName.
        /// </summary>
        private void LoginForm_Load(object sender, EventArgs e)
        {
            /* Get MultiSystemType From App.Config */
            string multiSystem = System.Configuration.ConfigurationManager.AppSettings.Get("MultiSystem");
            if (multiSystem != null && multiSystem != "" && multiSystem.ToUpper() == "ON")
            {
                LogingFormMode = LogingFormType.SelectSystem;
                FillSystemsList();
            }
            else
                LogingFormMode = LogingFormType.Simple;

            if (LogingFormMode == LogingFormType.Simple)
            {
                lblSystemName.Visible = false;
                cmbSystemNamesList.Visible = false;
                this.Height = 224;
                btnLogin.Top = 168;
                btnCancel.Top = 168;
            }
            SetSelectedSystemName(SelectedSystemName);
        }

        /// <summary>
        /// Lists every connection-string name except LOCALSQLSERVER, matched case-insensitively,
        /// and selects the first one. An empty result leaves nothing selected.
        /// </summary>
        private void FillSystemsList()
        {
            cmbSystemNamesList.Items.Clear();
            foreach (ConnectionStringSettings connectionString in _ConnectionStrings)
                if(connectionString.Name.ToUpper() != "LOCALSQLSERVER")
                    cmbSystemNamesList.Items.Add(connectionString.Name);
            if(cmbSystemNamesList.Items.Count > 0)
                cmbSystemNamesList.SelectedIndex = 0;
            
        }

        /// <summary>
        /// Looks up the selected name in _ConnectionStrings in SelectSystem mode. In any other mode
        /// it returns the ConnectionString app setting instead.
        /// </summary>
        private string GetSelectedSystemConnectionString()
        {
            if(LogingFormMode == LogingFormType.SelectSystem)
                return _ConnectionStrings[cmbSystemNamesList.SelectedItem.ToString()].ConnectionString;
            return System.Configuration.ConfigurationManager.AppSettings.Get("ConnectionString");
        }

        /// <summary>
        /// Returns the Name of the matching connection-string entry, or "" in Simple mode.
        /// </summary>
        private string GetSelectedSystemName()
        {
            if (LogingFormMode == LogingFormType.SelectSystem)
                return _ConnectionStrings[cmbSystemNamesList.SelectedItem.ToString()].Name;
            return "";
        }
        
        /// <summary>
        /// Does nothing in Simple mode or for a null or empty name. For any other name it locks the
        /// list, even when the name is not found. In that case the first entry, selected by
        /// FillSystemsList, stays in effect.
        /// </summary>
        private void SetSelectedSystemName(string selectedSystemName)
        {
            if (LogingFormMode == LogingFormType.Simple)
                return;
            if (selectedSystemName == "" || selectedSystemName == null)
                return;
            int selectedIndex = cmbSystemNamesList.Items.IndexOf(selectedSystemName);
            if (selectedIndex >= 0)
                cmbSystemNamesList.SelectedIndex = selectedIndex;
            cmbSystemNamesList.Enabled = false;
        }

        #region LogingFormType

        /// <summary>
        /// Simple uses the default connection and hides the system list; SelectSystem lets the user
        /// pick a connection-string entry.
        /// </summary>
        public enum LogingFormType
        {
            Simple,
            SelectSystem
        }

        #endregion
    }
}
