/*
 * Provides a five-button editing bar (New, Edit, Delete, OK, Cancel) that drives an
 * IDataBindManager and can chain a second IDataNavigator. The owner assigns BindingManager and
 * then calls ManageButtons after each mode or position change. ManageButtons shows New, Edit and
 * Delete in Browse mode and OK and Cancel in Edit or Add mode, gated by the Allow flags and by
 * permissions cached on its first call. Each click handler may first recheck a permission, then
 * raises BeforeButtonClick, calls the manager unless Cancel was set, and raises AfterButtonClick.
 * Changing UIType relabels and mirrors the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.UI;
using FENLEREN.Infra.UI.Messages;


namespace FENLEREN.Infra.UI.Controls
{
    /// <summary>
    /// Data Editor.
    /// </summary>
    [ToolboxBitmap(typeof(ToolBar))]
    public class DataEditor : System.Windows.Forms.UserControl, IDataNavigator
    {
        /// <summary>
        /// A second navigator that is kept on the same binding manager and is refreshed at the end
        /// of every ManageButtons call.
        /// </summary>
        private IDataNavigator _extendedNavigator;
        /// <summary>
        /// Can be null for the click handlers and the visibility handler, which skip the manager
        /// calls, but ManageButtons dereferences it directly.
        /// </summary>
        private IDataBindManager _bindingManager;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.ImageList imlButtons;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOk;
        /// <summary>
        /// Applied by ApplyFaltStyle to every Button placed directly on this control.
        /// </summary>
        private FlatStyle _flatStyle;
        /// <summary>
        /// Starts as Persian to match the designer labels, so assigning Persian first does nothing
        /// because the UIType setter returns on an equal value.
        /// </summary>
        private FENLEREN.Infra.Common.Utils.UILanguageType m_UIType = FENLEREN.Infra.Common.Utils.UILanguageType.Persian;

        /// <summary>
        /// Raised by each click handler before the manager call. Setting Cancel skips only that
        /// call.
        /// </summary>
        public event ButtonClickEventHandler BeforeButtonClick;
        /// <summary>
        /// Raised after the manager call even when Before cancelled it. It is not raised when a
        /// permission check has already rejected the click.
        /// </summary>
        public event ButtonClickEventHandler AfterButtonClick;

        /// <summary>
        /// Cached result of the add permission lookup. It stays true until the first ManageButtons
        /// call fills it.
        /// </summary>
        bool allowAddSecurity = true;
        /// <summary>
        /// The same storage is also exposed through AddPermissionName. It is read once for
        /// visibility and again on each click.
        /// </summary>
        public string _addPermissionName = "";

        bool allowUpdateSecurity = true;
        public string _updatePermissionName = "";

        bool allowDeleteSecurity = true;
        public string _deletePermissionName = "";

        /// <summary>
        /// Governs only the click-time checks. ManageButtons applies the cached permissions to
        /// visibility whether this is on or off.
        /// </summary>
        public bool _selfSecuritySupport = true;

        /// <summary>
        /// Once set, nothing in this class clears it, so the permission cache is filled only once
        /// per control instance.
        /// </summary>
        bool initSecurity = false;

        public DataEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // The style is applied after InitializeComponent, because the buttons must already be
            // in Controls for ApplyFaltStyle to reach them.
            _flatStyle = FlatStyle.Popup;
            ApplyFaltStyle();

        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns imlButtons, so disposing it releases the image list.
            // The buttons are released through Controls by base.Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// New and OK share Left 140, and Edit and Cancel share Left 70. The overlap works because
        /// ManageButtons never shows both groups at once. The height of 28 set here is raised to 29
        /// by the first Resize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataEditor));
            this.btnAddNew = new System.Windows.Forms.Button();
            this.imlButtons = new System.Windows.Forms.ImageList(this.components);
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnAddNew
            // 
            this.btnAddNew.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
            this.btnAddNew.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnAddNew.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddNew.ImageIndex = 15;
            this.btnAddNew.ImageList = this.imlButtons;
            this.btnAddNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnAddNew.Location = new System.Drawing.Point(140, 1);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(68, 26);
            this.btnAddNew.TabIndex = 0;
            this.btnAddNew.Text = "&ايجاد";
            this.btnAddNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddNew.UseVisualStyleBackColor = false;
            this.btnAddNew.VisibleChanged += new System.EventHandler(btnAddNew_VisibleChanged);
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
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
            this.imlButtons.Images.SetKeyName(23, "free_3d_glossy_icons_by_aha_soft_icons-d61tcr3.jpg");
            this.imlButtons.Images.SetKeyName(24, "Print_48x48.png");
            this.imlButtons.Images.SetKeyName(25, "Print_128.png");
            this.imlButtons.Images.SetKeyName(26, "Print-256 (1).png");
            this.imlButtons.Images.SetKeyName(27, "Print-256.png");
            this.imlButtons.Images.SetKeyName(28, "Printer-HP-LaserJet-Professional-P1600-Series-256.png");
            this.imlButtons.Images.SetKeyName(29, "Refresh-32.png");
            this.imlButtons.Images.SetKeyName(30, "Refresh-48.png");
            this.imlButtons.Images.SetKeyName(31, "Refresh-64.png");
            this.imlButtons.Images.SetKeyName(32, "Report-32.png");
            this.imlButtons.Images.SetKeyName(33, "Save-All-toolbar-64.png");
            this.imlButtons.Images.SetKeyName(34, "Search_64.png");
            this.imlButtons.Images.SetKeyName(35, "Search-64.png");
            this.imlButtons.Images.SetKeyName(36, "Search-256.png");
            this.imlButtons.Images.SetKeyName(37, "Symbol - Check_128.png");
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDelete.ImageIndex = 16;
            this.btnDelete.ImageList = this.imlButtons;
            this.btnDelete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnDelete.Location = new System.Drawing.Point(0, 1);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(68, 26);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "&حذف";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
            this.btnEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEdit.ImageIndex = 9;
            this.btnEdit.ImageList = this.imlButtons;
            this.btnEdit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnEdit.Location = new System.Drawing.Point(70, 1);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(68, 26);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "&ويرايش";
            this.btnEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.UseVisualStyleBackColor = false;
            this.btnEdit.VisibleChanged += new System.EventHandler(btnAddNew_VisibleChanged);
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.ImageIndex = 18;
            this.btnCancel.ImageList = this.imlButtons;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(70, 1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(68, 26);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&انصراف";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            //
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOk.ImageIndex = 11;
            this.btnOk.ImageList = this.imlButtons;
            this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOk.Location = new System.Drawing.Point(140, 1);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(68, 26);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "&تائيد";
            this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Visible = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // DataEditor
            // 
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDelete);
            this.Name = "DataEditor";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(209, 28);
            this.Resize += new System.EventHandler(this.DataEditor_Resize);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Assigning Size here raises Resize again, but the second pass sees 209 by 29 and stops,
        /// so there is no endless loop.
        /// </summary>
        private void DataEditor_Resize(object sender, EventArgs e)
        {
            // The size is pinned to 209 by 29 on every resize, so the button layout, which is
            // computed from Width, keeps fixed coordinates.
            if(this.Width!= 209 || this.Height!=29)
            {
                this.Size= new System.Drawing.Size(209, 29);
            }
        }
        #endregion

        /// <summary>
        /// Setting this relabels every button and switches right-to-left layout for Persian or
        /// left-to-right for English.
        /// </summary>
        [System.ComponentModel.DefaultValue(FENLEREN.Infra.Common.Utils.UILanguageType.Persian), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public FENLEREN.Infra.Common.Utils.UILanguageType UIType
        {
            get
            {
                return m_UIType;
            }
            set
            {
                // Because of this early return, the mirroring runs only on a real change. Persian
                // to English moves New from 140 to 1, and English back to Persian moves it from 1
                // back to 140.
                if (value == m_UIType)
                    return;
                m_UIType = value;
                SetUIControls();
            }
        }


        /// <summary>
        /// The labels assigned here have no &amp; prefix, unlike the designer text, so the buttons
        /// lose their keyboard access keys after a language change.
        /// </summary>
        private void SetUIControls()
        {
            // A value matching neither case leaves the texts and directions unchanged, but the
            // buttons are still mirrored below.
            switch (m_UIType)
            {
                case FENLEREN.Infra.Common.Utils.UILanguageType.Persian:
                    btnAddNew.Text = "ايجاد";
                    btnAddNew.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    btnEdit.Text = "ويرايش";
                    btnEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    btnDelete.Text = "حذف";
                    btnDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    btnOk.Text = "تائيد";
                    btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    btnCancel.Text = "انصراف";
                    btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    break;
                case FENLEREN.Infra.Common.Utils.UILanguageType.English:
                    btnAddNew.Text = "New";
                    btnAddNew.RightToLeft = System.Windows.Forms.RightToLeft.No;
                    btnEdit.Text = "Edit";
                    btnEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
                    btnDelete.Text = "Delete";
                    btnDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
                    btnOk.Text = "Ok";
                    btnOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
                    btnCancel.Text = "Cancel";
                    btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
                    this.RightToLeft = System.Windows.Forms.RightToLeft.No;
                    break;
            }

            // Each button is mirrored around the control's width. For a width of 209, a button at
            // Left 140 with width 68 has Right 208, so its new Left is 1. The setter mirrors them
            // only when the language changes.
            btnAddNew.Left = (this.Width - btnAddNew.Right);
            // With width 209, Edit at Left 70 has Right 138 and moves to 71. Delete at 0 has Right
            // 68 and moves to 141.
            btnEdit.Left = this.Width - btnEdit.Right;
            btnDelete.Left = this.Width - btnDelete.Right;
            btnOk.Left = this.Width - btnOk.Right;
            btnCancel.Left = this.Width - btnCancel.Right;
        }

        /// <summary>
        /// Assign this before calling ManageButtons or clicking, since the manager's EditMode and
        /// position drive every button.
        /// </summary>
        public IDataBindManager BindingManager
        {
            get
            {
                return _bindingManager;
            }
            set
            {
                // The extended navigator is kept bound to the same manager. ExtendedNavigator
                // below does the same when it is assigned after this.
                _bindingManager = value;
                if (_extendedNavigator != null)
                    _extendedNavigator.BindingManager = _bindingManager;
            }
        }


        public void ManageButtons()
        {
            // This requires a non-null BindingManager that also implements IDataRowNavigator,
            // because it is read and cast here without a null check.
            InitialSecurityPermitions();
            // A button is shown only when all three conditions hold. In Browse mode with AllowAdd
            // true but the add permission denied, New stays hidden.
            btnAddNew.Visible = (_bindingManager.EditMode == EditModeStyle.BrowseMode) && allowAdd && allowAddSecurity;
            btnDelete.Visible = (_bindingManager.EditMode == EditModeStyle.BrowseMode) && allowDelete && allowDeleteSecurity;
            btnEdit.Visible = (_bindingManager.EditMode == EditModeStyle.BrowseMode) && allowEdit && allowUpdateSecurity;

            // Delete and Edit are disabled when the cursor is before the first or after the last
            // row, for example on an empty list.
            btnDelete.Enabled = (!((IDataRowNavigator)_bindingManager).BOF && !((IDataRowNavigator)_bindingManager).EOF);
            // Edit and Delete are always enabled or disabled together.
            btnEdit.Enabled = btnDelete.Enabled;

            // OK and Cancel are shown only in Edit or Add mode. New, Edit and Delete are shown
            // only in Browse mode, so the two groups never appear together.
            btnOk.Visible = (_bindingManager.EditMode == EditModeStyle.EditMode || _bindingManager.EditMode == EditModeStyle.AddMode);
            // Only New and Edit have a VisibleChanged relayout handler. OK and Cancel stay at
            // their designer positions, or at the mirrored ones after a language change.
            btnCancel.Visible = btnOk.Visible;

            // The extended navigator refreshes its own buttons after this control does, on every
            // call.
            if (_extendedNavigator != null)
                _extendedNavigator.ManageButtons();

        }


        /// <summary>
        /// Binding is copied in only when a manager already exists. Otherwise the BindingManager
        /// setter hands it over later.
        /// </summary>
        public IDataNavigator ExtendedNavigator
        {
            get
            {
                return _extendedNavigator;
            }
            set
            {
                _extendedNavigator = value;
                if (_extendedNavigator != null && _bindingManager != null)
                    _extendedNavigator.BindingManager = _bindingManager;

            }
        }


        public System.Windows.Forms.FlatStyle FlatStyle
        {
            get
            {
                return _flatStyle;
            }
            set
            {
                _flatStyle = value;
                // The style takes effect at once on the existing buttons.
                ApplyFaltStyle();
            }
        }

        /// <summary>
        /// Buttons added to Controls after a FlatStyle assignment keep their own style until the
        /// next assignment.
        /// </summary>
        private void ApplyFaltStyle()
        {
            // Only buttons placed directly on this control are restyled. Nested controls are left
            // unchanged.
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is System.Windows.Forms.Button)
                    ((System.Windows.Forms.Button)ctrl).FlatStyle = _flatStyle;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The scope wraps the Before handlers, the save and the After handlers, so database
            // work done inside any of them joins one ambient transaction. If SaveChanges or a
            // handler throws, Complete is skipped and disposing the scope rolls the work back.
            // When a Before handler cancels, the scope still completes.
            using (System.Transactions.TransactionScope sc = new System.Transactions.TransactionScope())
            {
                // The args carry the clicked button, so a single handler for both events can tell
                // which action fired.
                ButtonClickEventArgs e2 = new ButtonClickEventArgs(btnOk);
                OnBeforeButtonClick(e2);
                if (!e2.Cancel)
                {
                    if (_bindingManager != null)
                        _bindingManager.SaveChanges();
                }
                // AfterButtonClick fires whether or not a Before handler set Cancel, so After
                // handlers must check e.Cancel themselves.
                OnAfterButtonClick(e2);
                sc.Complete();
            }
        }

        /// <summary>
        /// Cancel is not checked against any permission and runs outside a transaction scope. A
        /// Before handler can still veto RejectChanges.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            ButtonClickEventArgs e2 = new ButtonClickEventArgs(btnCancel);
            OnBeforeButtonClick(e2);
            if (!e2.Cancel)
            {
                if (_bindingManager != null)
                    _bindingManager.RejectChanges();
            }
            OnAfterButtonClick(e2);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // When SelfSecuritySupport is on, the permission is checked again on every click. A
            // denied user gets a message, and neither the events nor the delete run.
            if (_selfSecuritySupport)
            {
                // Passing false keeps the generic message in HaveUserPermition silent. The
                // delete-specific text below is shown instead.
                if (!HaveUserPermition(_deletePermissionName, false))
                {
                    FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage("شما مجوز حذف اطلاعات را نداريد");
                    return;
                }
            }
            ButtonClickEventArgs e2 = new ButtonClickEventArgs(btnDelete);
            OnBeforeButtonClick(e2);
            if (!e2.Cancel)
            {
                if (_bindingManager != null)
                    _bindingManager.Delete();
            }
            OnAfterButtonClick(e2);
        }

        /// <summary>
        /// New follows the same order as Delete: optional permission recheck, BeforeButtonClick,
        /// AddNew unless cancelled, then AfterButtonClick.
        /// </summary>
        private void btnAddNew_Click(object sender, EventArgs e)
        {
            if (_selfSecuritySupport)
            {
                if (!HaveUserPermition(_addPermissionName, false))
                {
                    FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage("شما مجوز ايجاد اطلاعات جديد را نداريد");
                    return;
                }
            }
            ButtonClickEventArgs e2 = new ButtonClickEventArgs(btnAddNew);
            OnBeforeButtonClick(e2);
            if (!e2.Cancel)
            {
                if (_bindingManager != null)
                    _bindingManager.AddNew();
            }
            OnAfterButtonClick(e2);
        }

        /// <summary>
        /// Edit follows the same order, calling Edit on the manager. A denied user sees the
        /// edit-specific message and no events fire.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (_selfSecuritySupport)
            {
                if (!HaveUserPermition(_updatePermissionName, false))
                {
                    FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage("شما مجوز ويرايش اطلاعات را نداريد");
                    return;
                }
            }
            ButtonClickEventArgs e2 = new ButtonClickEventArgs(btnEdit);
            OnBeforeButtonClick(e2);
            if (!e2.Cancel)
            {
                if (_bindingManager != null)
                    _bindingManager.Edit();
            }
            OnAfterButtonClick(e2);
        }

        /// <summary>
        /// Handlers run in the order they were subscribed. Any of them can set Cancel, and later
        /// handlers see that value.
        /// </summary>
        protected void OnBeforeButtonClick(ButtonClickEventArgs e)
        {
            // Handlers run on the caller's thread, in this case the UI thread of the click, so
            // they may show dialogs or change the form.
            if (this.BeforeButtonClick != null)
            {
                this.BeforeButtonClick(this, e);
            }
        }

        protected void OnAfterButtonClick(ButtonClickEventArgs e)
        {
            // Receives the same args object as Before, so Cancel and any other values set by
            // Before handlers are visible here.
            if (this.AfterButtonClick != null)
            {
                this.AfterButtonClick(this, e);
            }
        }

        /// <summary>
        /// The Permission name properties feed the one-time visibility cache and the per-click
        /// checks.
        /// </summary>
        public string AddPermissionName
        {
            get
            {
                return _addPermissionName;
            }
            set
            {
                _addPermissionName = value;
            }
        }

        public string UpdatePermissionName
        {
            get
            {
                return _updatePermissionName;
            }
            set
            {
                _updatePermissionName = value;
            }
        }

        public string DeletePermissionName
        {
            get
            {
                return _deletePermissionName;
            }
            set
            {
                _deletePermissionName = value;
            }
        }

        /// <summary>
        /// When false, clicks act without rechecking permissions, but buttons already hidden by the
        /// cache stay hidden.
        /// </summary>
        public bool SelfSecuritySupport
        {
            get
            {
                return _selfSecuritySupport;
            }
            set
            {
                _selfSecuritySupport = value;
            }
        }

        /// <summary>
        /// Each of the three lookups can show the session-expired message and login prompt if the
        /// session has lapsed.
        /// </summary>
        private void InitialSecurityPermitions()
        {
            // Permissions are read only on the first ManageButtons call. Permission names assigned
            // after that do not change button visibility. The click handlers still check them on
            // every click when SelfSecuritySupport is on.
            if (initSecurity) return;

            // Both branches assign the cache, so the result fully reflects this lookup and not the
            // initial true.
            if (!HaveUserPermition(_addPermissionName, false))
                allowAddSecurity = false;
            else
                allowAddSecurity = true;

            if (!HaveUserPermition(_updatePermissionName, false))
                allowUpdateSecurity = false;
            else
                allowUpdateSecurity = true;

            if (!HaveUserPermition(_deletePermissionName, false))
                allowDeleteSecurity = false;
            else
                allowDeleteSecurity = true;

            initSecurity = true;
        }
        /// <summary>
        /// Returns whether the current user is authorized for the named section, retrying once
        /// after a fresh login when the session has expired.
        /// </summary>
        private bool HaveUserPermition(string strSection, bool ShowMessage)
        {
            // Starting false means every path that does not reach an Authorized true, including a
            // failed login, returns a denial.
            bool IsFound = false;

            try
            {
                // A SessionExpiredException from this lookup is handled below by prompting for a
                // fresh login and asking once more. Any other exception propagates to the caller.
                if (FENLEREN.Security.Common.Share.SecurityContext.CurrentUser.Permissions[strSection, true].Authorized)
                    IsFound = true;
            }
            catch (FENLEREN.Infra.Contexts.SessionExpiredException)
            {
                // After a successful login the permission is read a second time, without the
                // second indexer argument. If the login fails, IsFound stays false and the action
                // is denied.
                FENLEREN.Security.Common.SecurityClient sc = new FENLEREN.Security.Common.SecurityClient();
                // The message is shown before the login dialog, so the user sees why they are
                // being asked to sign in again.
                FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage("ارتباط شما با سرور به دليل عدم استفاده از نرم افزار قطع گرديده است. لطفا مجددا نام کاربري و رمز خود را جهت برقراري ارتباط وارد نماييد.");
                if (sc.Login())
                {
                    if (FENLEREN.Security.Common.Share.SecurityContext.CurrentUser.Permissions[strSection].Authorized)
                        IsFound = true;
                }
            }
			// Callers in this class always pass false, so the generic message is never shown from
			// here. Denials are reported by the click handlers instead.
			if (ShowMessage && !IsFound)
				if (m_UIType == FENLEREN.Infra.Common.Utils.UILanguageType.Persian)
					FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage("شما مجوز ورود به اين بخش را نداريد");
				else
					FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage("You haven't permission to enter in this section");
            // A denial here hides a button when called from InitialSecurityPermitions, or blocks a
            // click when called from the handlers.
            return IsFound;
        }

        /// <summary>
        /// Combined in ManageButtons with edit mode and the cached add permission.
        /// </summary>
        bool allowAdd = true;
        public bool AllowAdd
        {
            get
            {
                return allowAdd;
            }
            set
            {
                allowAdd = value;
                // This shows the button straight away, without checking edit mode or security. The
                // next ManageButtons call recomputes its visibility.
                btnAddNew.Visible = value;
            }
        }

        bool allowEdit = true;
        public bool AllowEdit
        {
            get
            {
                return allowEdit;
            }
            set
            {
                allowEdit = value;
                // As with AllowAdd, this sets visibility directly, and the change triggers the
                // shared relayout handler.
                btnEdit.Visible = value;
            }
        }

        bool allowDelete = true;
        public bool AllowDelete
        {
            get
            {
                return allowDelete;
            }
            set
            {
                allowDelete = value;
                // Delete has no VisibleChanged handler, so hiding it does not shift the other
                // buttons.
                btnDelete.Visible = value;
            }
        }

        /// <summary>
        /// This runs for both New and Edit visibility changes. In Browse mode it packs the visible
        /// buttons from the right edge: New, then Edit, then Delete. A hidden button gives its slot
        /// to the next one.
        /// </summary>
        private void btnAddNew_VisibleChanged(object sender, EventArgs e)
        {
            // Without a manager, or outside Browse mode, the buttons keep their current positions.
            if (_bindingManager != null)
            {
                if (_bindingManager.EditMode == EditModeStyle.BrowseMode)
                {
                    // With width 209 and button width 68, New goes to 141. If New is visible, Edit
                    // goes to 73 and Delete to 5. If New is hidden, Edit takes 141 and Delete 73.
                    btnAddNew.Left = (this.Width - btnAddNew.Width);
                    if (btnAddNew.Visible)
                        btnEdit.Left = btnAddNew.Left - btnEdit.Width;
                    else
                        btnEdit.Left = btnAddNew.Left;
                    if (btnEdit.Visible)
                        btnDelete.Left = btnEdit.Left - btnDelete.Width;
                    else
                        btnDelete.Left = btnEdit.Left;
                }
            }
        }
    }
}
