/*
 * Runs an edit/confirm/cancel toolbar. Each button wraps one call on the binding manager (Edit,
 * SaveChanges or RejectChanges) between a BeforeButtonClick event, which can cancel it, and an
 * AfterButtonClick event. ManageButtons picks the visible buttons from the manager's EditMode. The
 * binding manager and ManageButtons calls are passed on to an optional chained navigator, so both
 * follow the same data. UIType swaps the button text and direction between Farsi and English.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// Edit/confirm/cancel toolbar that drives an IDataBindManager and can forward binding and
	/// button state to a chained navigator.
	/// </summary>
	[ToolboxBitmap(typeof(ToolBar))]
	public class GridEditor: System.Windows.Forms.UserControl, IDataNavigator
	{
		/// <summary>
		/// Optional chained navigator. Null means nothing is forwarded, and every forwarding site
		/// checks for null first.
		/// </summary>
		private IDataNavigator _extendedNavigator;
		/// <summary>
		/// Used by the three click handlers, each of which skips its call when this is null.
		/// </summary>
		private IDataBindManager _bindingManager;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ImageList imlButtons;
        private System.ComponentModel.IContainer components;
        private FENLEREN.Infra.Common.Utils.UILanguageType m_UIType;


        /// <summary>
        /// Raised before the button's action with a new ButtonClickEventArgs for that button; a
        /// handler that sets Cancel stops the action.
        /// </summary>
        public event ButtonClickEventHandler BeforeButtonClick;
        public event ButtonClickEventHandler AfterButtonClick;

		public GridEditor()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridEditor));
            this.btnOk = new System.Windows.Forms.Button();
            this.imlButtons = new System.Windows.Forms.ImageList(this.components);
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // btnOk
            //
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOk.ImageIndex = 11;
            this.btnOk.ImageList = this.imlButtons;
            this.btnOk.Location = new System.Drawing.Point(70, 1);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(68, 26);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "&تائید";
            this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Visible = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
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
            this.imlButtons.Images.SetKeyName(8, "(None)");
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
            // btnEdit
            //
            this.btnEdit.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
            this.btnEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEdit.ImageIndex = 9;
            this.btnEdit.ImageList = this.imlButtons;
            this.btnEdit.Location = new System.Drawing.Point(70, 1);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(68, 26);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "&ویرایش";
            this.btnEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.UseVisualStyleBackColor = false;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            //
            // btnCancel
            //
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(236)), ((System.Byte)(233)), ((System.Byte)(216)));
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.ImageIndex = 18;
            this.btnCancel.ImageList = this.imlButtons;
            this.btnCancel.Location = new System.Drawing.Point(0, 1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(68, 26);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&انصراف";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // GridEditor
            //
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnEdit);
            this.Name = "GridEditor";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(140, 28);
            this.Resize += new System.EventHandler(this.GridEditor_Resize);
            this.ResumeLayout(false);

		}

        [DefaultValue(FENLEREN.Infra.Common.Utils.UILanguageType.Farsi), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public FENLEREN.Infra.Common.Utils.UILanguageType UIType
        {
            get { return m_UIType; }
            // Setting the same value returns at once, so the layout is not mirrored twice and the
            // designer texts stay until the value first changes.
            set { 
                if (value == m_UIType)
                    return;
                m_UIType = value;
                SetUIControls();
            }
        }

        /// <summary>
        /// A language value other than the two handled keeps the current text and direction but
        /// still runs the mirroring below, so the buttons flip anyway.
        /// </summary>
        private void SetUIControls()
        {
            switch (m_UIType)
            {
                case FENLEREN.Infra.Common.Utils.UILanguageType.Farsi:
                    btnEdit.Text = "ويرايش";
                    btnEdit.RightToLeft = RightToLeft.Yes;
                    btnOk.Text = "تائيد";
                    btnOk.RightToLeft = RightToLeft.Yes;
                    btnCancel.Text = "انصراف";
                    btnCancel.RightToLeft = RightToLeft.Yes;
                    this.RightToLeft = RightToLeft.Yes;
                    break;
                case FENLEREN.Infra.Common.Utils.UILanguageType.English:
                    btnEdit.Text = "Edit";
                    btnEdit.RightToLeft = RightToLeft.No;
                    btnOk.Text = "Ok";
                    btnOk.RightToLeft = RightToLeft.No;
                    btnCancel.Text = "Cancel";
                    btnCancel.RightToLeft = RightToLeft.No;
                    this.RightToLeft = RightToLeft.No;
                    break;                
            }
            // Mirrors each button's left edge within the control width so the layout flips with
            // the text direction; with Width 140, a button at Left 70 and 68 wide (Right 138)
            // moves to Left 2.
            btnEdit.Left = Width - btnEdit.Right;
            btnOk.Left = Width - btnOk.Right;
            btnCancel.Left = Width - btnCancel.Right;
        }

		public IDataBindManager BindingManager
		{
			get
			{
				return _bindingManager;
			}
			set
			{
				_bindingManager = value;
				// Keeps the chained navigator bound to the same manager.
				if(_extendedNavigator != null)
					_extendedNavigator.BindingManager = _bindingManager;
			}
		}

		/// <summary>
		/// Needs BindingManager set first; a null manager throws here. Edit shows only in EachRow
		/// mode, while Ok and Cancel show together in AllRows or SearchAllRows.
		/// </summary>
		public void ManageButtons()
		{
			btnEdit.Visible = _bindingManager.EditMode == EditModeStyle.EachRow;
			btnOk.Visible = _bindingManager.EditMode == EditModeStyle.AllRows || _bindingManager.EditMode == EditModeStyle.SearchAllRows;
			btnCancel.Visible = btnOk.Visible;
			if(_extendedNavigator != null)
				_extendedNavigator.ManageButtons();
		}

		public IDataNavigator ExtendedNavigator
		{
			get
			{
				return _extendedNavigator;
			}
			set
			{
				_extendedNavigator = value;
				// Without this check a null manager would overwrite one the chained navigator
				// already has.
				if(_extendedNavigator != null && this._bindingManager != null)
					_extendedNavigator.BindingManager = _bindingManager;
			}
		}

		/// <summary>
		/// The same args object goes to both events, so an after handler sees any Cancel set by a
		/// before handler.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs args = new ButtonClickEventArgs(btnOk);
			OnBeforeButtonClick(args);
			// AfterButtonClick is raised even when the action was cancelled, so after handlers
			// should read Cancel.
			if(args.Cancel == false)
			{
				if(_bindingManager != null)
					_bindingManager.SaveChanges();
			}
			OnAfterButtonClick(args);
		}
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs args = new ButtonClickEventArgs(btnCancel);
			OnBeforeButtonClick(args);
			if(args.Cancel == false)
			{
				if(_bindingManager != null)
					_bindingManager.RejectChanges();
			}
			OnAfterButtonClick(args);
		}

		/// <summary>
		/// Edit sits at the same spot as Ok; they never clash, because ManageButtons shows Edit
		/// only in EachRow mode and Ok only in the other modes.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			ButtonClickEventArgs args = new ButtonClickEventArgs(btnEdit);
			OnBeforeButtonClick(args);
			if(args.Cancel == false)
			{
				if(_bindingManager != null)
					_bindingManager.Edit();
			}
			OnAfterButtonClick(args);
		}

        private void GridEditor_Resize(object sender, EventArgs e)
        {
            // Forces a fixed 140 by 29 size; any resize, including from the designer or docking,
            // is undone.
            if ((Width != 140) || (Height != 29))
            {
                // Setting Size raises Resize again; the check above then finds 140 by 29 and
                // stops, so the handler does not loop.
                this.Size = new Size(140, 29);
            }
        }

		/// <summary>
		/// Handlers run in subscription order on the shared args, so a later handler can undo a
		/// Cancel set by an earlier one.
		/// </summary>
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
	}
}
