/*
 * Wires four buttons to a single click handler that raises BeforeButtonClick, closes the hosting
 * form for Exit unless a handler cancelled, and then raises AfterButtonClick. The binding manager
 * and the optional extended navigator are kept in step, so whichever is set second, the navigator
 * ends up with the same manager. ManageButtons reads that manager's edit mode to show or hide the
 * bar and then lets the navigator update itself, so BindingManager must be set before
 * ManageButtons is called. The Resize handler clamps the bar's size.
 */
using System;
using FENLEREN.Infra.UI.Controls.Enumeration;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace FENLEREN.Infra.UI.Controls
{
    /// <summary>
    /// Toolbar with print, refresh, search and exit buttons. It shows only in View mode and passes
    /// binding and button state to an optional extended navigator.
    /// </summary>
    [ToolboxBitmap(typeof(ToolBar))]
    public class CommonBar : System.Windows.Forms.UserControl,IDataNavigator 
    {
        /// <summary>
        /// Optional; while null, setting BindingManager and calling ManageButtons affect only this
        /// bar.
        /// </summary>
        private IDataNavigator _extendedNavigator;
        private IDataBindManager _bindingManager;

        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnSearch;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imlButtons;
        private FlatStyle _flatStyle;

        /// <summary>
        /// Raised before any action, carrying the clicked Button; a handler can set Cancel to stop
        /// Exit from closing the form.
        /// </summary>
        public event ButtonClickEventHandler BeforeButtonClick;
        public event ButtonClickEventHandler AfterButtonClick;
        
        public CommonBar()
        {
            // Must run first, because it creates the buttons and the image list that the rest of
            // the control uses.
            InitializeComponent();
            _flatStyle = FlatStyle.Popup;
            ApplyFaltStyle();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // The image list was created with this container, so disposing the container
                    // frees it too.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// All four buttons share one Click handler; the right-to-left layout puts Exit at the left
        /// edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonBar));
            this.btnPrint = new System.Windows.Forms.Button();
            this.imlButtons = new System.Windows.Forms.ImageList(this.components);
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(216)))));
            this.btnPrint.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrint.ImageIndex = 23;
            this.btnPrint.ImageList = this.imlButtons;
            this.btnPrint.Location = new System.Drawing.Point(191, 1);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(68, 26);
            this.btnPrint.TabIndex = 0;
            this.btnPrint.Text = "چاپ";
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.Buttons_Click);
            // 
            // imlButtons
            // 
            this.imlButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlButtons.ImageStream")));
            this.imlButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlButtons.Images.SetKeyName(0, "");
            this.imlButtons.Images.SetKeyName(1, "");
            this.imlButtons.Images.SetKeyName(2, "");
            this.imlButtons.Images.SetKeyName(3, "");
            this.imlButtons.Images.SetKeyName(4, "");
            this.imlButtons.Images.SetKeyName(5, "");
            this.imlButtons.Images.SetKeyName(6, "");
            this.imlButtons.Images.SetKeyName(7, "");
            this.imlButtons.Images.SetKeyName(8, "");
            this.imlButtons.Images.SetKeyName(9, "9164546892133740827.png");
            this.imlButtons.Images.SetKeyName(10, "accept-128.png");
            this.imlButtons.Images.SetKeyName(11, "Accept-256.png");
            this.imlButtons.Images.SetKeyName(12, "Add-128.png");
            this.imlButtons.Images.SetKeyName(13, "Add-256.png");
            this.imlButtons.Images.SetKeyName(14, "Application-Delete-32.png");
            this.imlButtons.Images.SetKeyName(15, "Book-Add-32.png");
            this.imlButtons.Images.SetKeyName(16, "Book-Close-32.png");
            this.imlButtons.Images.SetKeyName(17, "Book-Delete-32.png");
            this.imlButtons.Images.SetKeyName(18, "Cancel-32.png");
            this.imlButtons.Images.SetKeyName(19, "Cancel-256.png");
            this.imlButtons.Images.SetKeyName(20, "Check-128.png");
            this.imlButtons.Images.SetKeyName(21, "Delete-128.png");
            this.imlButtons.Images.SetKeyName(22, "Exit-48.png");
            this.imlButtons.Images.SetKeyName(23, "Print_48x48.png");
            this.imlButtons.Images.SetKeyName(24, "Print_128.png");
            this.imlButtons.Images.SetKeyName(25, "Print-256 (1).png");
            this.imlButtons.Images.SetKeyName(26, "Print-256.png");
            this.imlButtons.Images.SetKeyName(27, "Printer-HP-LaserJet-Professional-P1600-Series-256.png");
            this.imlButtons.Images.SetKeyName(28, "Refresh-32.png");
            this.imlButtons.Images.SetKeyName(29, "Refresh-48.png");
            this.imlButtons.Images.SetKeyName(30, "Refresh-64.png");
            this.imlButtons.Images.SetKeyName(31, "Report-32.png");
            this.imlButtons.Images.SetKeyName(32, "Save-All-toolbar-64.png");
            this.imlButtons.Images.SetKeyName(33, "Search_64.png");
            this.imlButtons.Images.SetKeyName(34, "Search-64.png");
            this.imlButtons.Images.SetKeyName(35, "Search-256.png");
            this.imlButtons.Images.SetKeyName(36, "Symbol - Check_128.png");
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(216)))));
            this.btnRefresh.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRefresh.ImageIndex = 28;
            this.btnRefresh.ImageList = this.imlButtons;
            this.btnRefresh.Location = new System.Drawing.Point(261, 1);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(68, 26);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "بازیابی";
            this.btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new System.EventHandler(this.Buttons_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(216)))));
            this.btnExit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExit.ImageIndex = 22;
            this.btnExit.ImageList = this.imlButtons;
            this.btnExit.Location = new System.Drawing.Point(0, 1);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(68, 26);
            this.btnExit.TabIndex = 2;
            this.btnExit.Text = "خروج";
            this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.Buttons_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(216)))));
            this.btnSearch.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSearch.ImageIndex = 35;
            this.btnSearch.ImageList = this.imlButtons;
            this.btnSearch.Location = new System.Drawing.Point(108, 1);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(81, 26);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "جستجو";
            this.btnSearch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.Click += new System.EventHandler(this.Buttons_Click);
            // 
            // CommonBar
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnPrint);
            this.Name = "CommonBar";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(331, 28);
            this.Resize += new System.EventHandler(this.CommonBar_Resize);
            this.ResumeLayout(false);

        }
        public IDataBindManager BindingManager
        {
            get { return _bindingManager; } 
            set
            {
                _bindingManager = value;
                // The manager is also passed on to the extended navigator, so both always work on
                // the same binding.
                if (_extendedNavigator != null)
                    _extendedNavigator.BindingManager = _bindingManager;
            } 
        }
        public void ManageButtons() 
        {

            // Throws if BindingManager has not been set. The bar is hidden in every edit mode
            // except View.
            this.Visible = (_bindingManager.EditMode == EditModeStyle.View);
            
            // Runs after this bar's visibility is set; the navigator reads its own BindingManager,
            // which the setters keep the same as this one.
            if (_extendedNavigator != null)
                _extendedNavigator.ManageButtons();
        }
        /// <summary>
        /// Keeps the bar 29 high and at least 280 wide. Each Size change raises Resize again, but
        /// the values then stop further changes.
        /// </summary>
        private void CommonBar_Resize(object sender, System.EventArgs e)
        {
            if (this.Height != 29)
            {
                // Example: a resize to 300x40 becomes 300x29, and the Resize that follows passes
                // both tests and stops.
                this.Size=new System.Drawing.Size(this.Width, 29);
            }
            if (this.Width < 280)
            {
                // Example: 200x29 becomes 280x29. If both height and width are off, Size is set
                // twice in one call.
                this.Size = new System.Drawing.Size(280, 29);
            }
        }
        public IDataNavigator ExtendedNavigator
        {
            get { return _extendedNavigator; }
            set
            {
                _extendedNavigator = value;
                // A manager set earlier is handed to a newly attached navigator.
                if (_extendedNavigator != null && _bindingManager != null)
                    _extendedNavigator.BindingManager = _bindingManager;
            }
        }
        public FlatStyle FlatStyle
        {
            get { return _flatStyle; }
            set
            {
                _flatStyle = value;
                ApplyFaltStyle();
            }
        }
        void ApplyFaltStyle()
        {
        }
        protected void OnBeforeButtonClick(ButtonClickEventArgs e)
        {
            if (BeforeButtonClick != null)
            { 
                BeforeButtonClick(this, e);
            } 
        } 
        protected void OnAfterButtonClick(ButtonClickEventArgs e)
        {
            if (AfterButtonClick != null)
            { 
                AfterButtonClick(this, e);
            } 
        }
        /// <summary>
        /// Before handlers can cancel through args.Cancel. Only Exit reacts to it, by not closing
        /// the form. AfterButtonClick still fires, even when cancelled.
        /// </summary>
        private void Buttons_Click(object sender, System.EventArgs e)
        {
            // The cast holds because only the four Buttons wired in InitializeComponent use this
            // handler.
            ButtonClickEventArgs args = new ButtonClickEventArgs((System.Windows.Forms.Button)sender);
            OnBeforeButtonClick(args);
            // Print, Refresh and Search have no action of their own here, so subscribers must
            // carry them out through the two events.
            if (sender.Equals(this.btnExit) && (!args.Cancel))
            {
                Form f = this.FindForm();
                // FindForm returns null when the bar is not placed on a form, and then Exit closes
                // nothing.
                if (f != null)
                {
                    f.Close();
                }
            }
            OnAfterButtonClick(args);
        }
    }
}
