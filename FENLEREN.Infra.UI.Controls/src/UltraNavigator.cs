namespace FENLEREN.Infra.UI.Controls
{
	#region Using Directive

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Infra.Common.Utils;

	#endregion

	#region EventHandler

	/// <summary>
	/// Represents the method that handles a navigator button click.
	/// </summary>
	/// <param name="sender">UltraNavigator Object</param>
	/// <param name="e">Hold the ButtonClicked Name, Messages is : Add, Edit, Delete, Print, Next, Prev, First, Last, Refresh, View</param>
	public delegate void ButtonClickEventHandler(object sender, ButtonClickEventArgs e);

	#endregion

	#region UltraNavigator Class

	/// <summary>
	/// Ultra Navigator is a Database Navigator
	/// </summary>
	[ToolboxBitmap(typeof(ToolBar))]
	public class UltraNavigator : System.Windows.Forms.UserControl, IDataNavigator
	{
		// more detail in Interface IDataNavigator
		private IDataNavigator _extendedNavigator;
		private IDataBindManager _bindingManager;			// Datbase navigator to conectrol cursor in Database
		private DataEditor dataEditor;					// Datbase navigator to control Fire DataExecution Command 
		private FlatStyle _flatStyle;
		private UILanguageType m_UIType;

		public event ButtonClickEventHandler BeforeButtonClick;
		public event ButtonClickEventHandler AfterButtonClick;

		#region Componant Designer Generateed code

		private System.ComponentModel.Container components = null;
		private DataNavigator dataNavigator;
		private bool showNavigation = true;
		private bool showEditor = true;
		private bool allowAdd = true;
		private bool allowEdit = true;
		private bool allowDelete = true;

		#endregion

		#region Constractor and Destructor

		/// <summary>
		/// Initialize an UltraNavigator instance with null BindingManager
		/// </summary>
		public UltraNavigator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Popup matches the style the designer gave both parts.
			_flatStyle = System.Windows.Forms.FlatStyle.Popup;
			ApplyFaltStyle();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataEditor = new DataEditor();
			this.dataNavigator = new DataNavigator();
			this.SuspendLayout();
			// 
			// dataEditor
			// 
			this.dataEditor.AddPermissionName = "";
			this.dataEditor.AllowAdd = true;
			this.dataEditor.AllowDelete = true;
			this.dataEditor.AllowEdit = true;
			this.dataEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.dataEditor.BackColor = System.Drawing.SystemColors.Control;
			this.dataEditor.BindingManager = null;
			this.dataEditor.DeletePermissionName = "";
			this.dataEditor.ExtendedNavigator = null;
			this.dataEditor.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.dataEditor.Location = new System.Drawing.Point(260, 0);
			this.dataEditor.Name = "dataEditor";
			this.dataEditor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.dataEditor.SelfSecuritySupport = true;
			this.dataEditor.Size = new System.Drawing.Size(209, 28);
			this.dataEditor.TabIndex = 0;
			this.dataEditor.UpdatePermissionName = "";
			this.dataEditor.AfterButtonClick += new FENLEREN.Infra.UI.Controls.ButtonClickEventHandler(this.AfterButtonClickEvent);
			this.dataEditor.BeforeButtonClick += new FENLEREN.Infra.UI.Controls.ButtonClickEventHandler(this.BeforeButtonClickEvent);
			// 
			// dataNavigator
			// 
			this.dataNavigator.BackColor = System.Drawing.SystemColors.Control;
			this.dataNavigator.BindingManager = null;
			this.dataNavigator.ExtendedNavigator = null;
			this.dataNavigator.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.dataNavigator.Location = new System.Drawing.Point(0, 0);
			this.dataNavigator.Name = "dataNavigator";
			this.dataNavigator.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.dataNavigator.ShowRandomAccess = true;
			this.dataNavigator.Size = new System.Drawing.Size(223, 29);
			this.dataNavigator.TabIndex = 1;
			this.dataNavigator.AfterButtonClick += new FENLEREN.Infra.UI.Controls.ButtonClickEventHandler(this.AfterButtonClickEvent);
			this.dataNavigator.BeforeButtonClick += new FENLEREN.Infra.UI.Controls.ButtonClickEventHandler(this.BeforeButtonClickEvent);
			// 
			// UltraNavigator
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.dataNavigator);
			this.Controls.Add(this.dataEditor);
			this.Name = "UltraNavigator";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(469, 27);
			this.ResumeLayout(false);

		}
		#endregion

		#region PublicProperties
		/// <summary>
		/// Data Source that Control to apply Databind opetrations to all Data Binding Collection And Cursor Operation
		/// </summary>
		public IDataBindManager BindingManager
		{
			get { return _bindingManager; }
			set
			{
				_bindingManager = value;
				// Both parts and any extended navigator share one binding manager, so cursor moves
				// and edits act on the same data.
				dataEditor.BindingManager = _bindingManager;
				dataNavigator.BindingManager = _bindingManager;
				if (_extendedNavigator != null)
					_extendedNavigator.BindingManager = _bindingManager;
			}
		}

		/// <summary>
		/// Allow Applying New Value For Back Color
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// Called after the base handler so the parts take the colour that was just applied.
			dataEditor.BackColor = this.BackColor;
			dataNavigator.BackColor = this.BackColor;
		}
		/// <summary>
		/// Enable Or Disable All Button At Database Cursor
		/// </summary>
		public void ManageButtons()
		{
			// A hidden part is left unmanaged, so its buttons keep whatever state they last had.
			if (showEditor) dataEditor.ManageButtons(); else dataEditor.Visible = false;
			if (showNavigation) dataNavigator.ManageButtons(); else dataNavigator.Visible = false;

			if (_extendedNavigator != null)
				_extendedNavigator.ManageButtons();
			// ManageButtons assumes BindingManager has been set; with no binding manager this line
			// throws.
			if (_bindingManager.EditMode == EditModeStyle.DataSetSaving ||
				_bindingManager.EditMode == EditModeStyle.CollectionSaving)
				dataNavigator.Visible = false; else dataNavigator.Visible = showNavigation;

		}
		/// <summary>
		/// Additional Normal Navigator After and Befor Update to database
		/// </summary>
		public IDataNavigator ExtendedNavigator
		{
			get { return _extendedNavigator; }
			set
			{
				_extendedNavigator = value;
				// An extended navigator assigned before BindingManager gets it later through the
				// BindingManager setter.
				if (_extendedNavigator != null && _bindingManager != null)
					_extendedNavigator.BindingManager = _bindingManager;
			}
		}
		/// <summary>
		/// Styles under Windows XP
		/// </summary>
		public FlatStyle FlatStyle
		{
			get { return _flatStyle; }
			set
			{
				_flatStyle = value;
				ApplyFaltStyle();
			}
		}
		private void ApplyFaltStyle()
		{
		}

		/// <summary>
		/// Set Languae into language support Form
		/// </summary>
		[DefaultValue(UILanguageType.Arabic), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public UILanguageType UIType
		{
			get { return m_UIType; }
			set
			{
				if (value == m_UIType)
					return;
				m_UIType = value;
				SetUIControls();
			}
		}

		/// <summary>
		/// Set Control Style UI Coordinate
		/// </summary>
		private void SetUIControls()
		{
			switch (m_UIType)
			{
				case UILanguageType.Arabic:
					RightToLeft = RightToLeft.Yes;
					break;
				case UILanguageType.English:
					RightToLeft = RightToLeft.No;
					// Only English re-anchors the editor; switching back to Arabic leaves this
					// Left anchor in place.
					dataEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					break;
			}
			// The navigator's own width is computed from its current Left and Right, so on a 469
			// wide control with the navigator at 0..223 it moves to 246.
			dataNavigator.Left = Width - dataNavigator.Right;
			// The editor is mirrored the same way, from its own right edge.
			dataEditor.Left = Width - dataEditor.Right;

			// The language is passed to both parts after the layout above, so their own layout
			// follows the new position.
			dataEditor.UIType = m_UIType;
			dataNavigator.UIType = m_UIType;
		}
		#endregion

		#region EventDefination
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
		/// Clicks from either part are raised again with this control as sender and the original
		/// arguments.
		/// </summary>
		private void BeforeButtonClickEvent(object sender, FENLEREN.Infra.UI.Controls.ButtonClickEventArgs e)
		{
			OnBeforeButtonClick(e);
		}

		private void AfterButtonClickEvent(object sender, FENLEREN.Infra.UI.Controls.ButtonClickEventArgs e)
		{
			OnAfterButtonClick(e);
		}
		#endregion

		#region Private Members Defination

		/// <summary>
		/// Permission names and Allow flags live only in the editor; this control keeps no copy of
		/// them.
		/// </summary>
		public string AddPermissionName
		{
			get { return dataEditor.AddPermissionName; }
			set { dataEditor.AddPermissionName = value; }
		}
		public string UpdatePermissionName
		{
			get { return dataEditor.UpdatePermissionName; }
			set { dataEditor.UpdatePermissionName = value; }
		}
		public string DeletePermissionName
		{
			get { return dataEditor.DeletePermissionName; }
			set { dataEditor.DeletePermissionName = value; }
		}
		public bool SelfSecuritySupport
		{ get { return dataEditor.SelfSecuritySupport; } set { dataEditor.SelfSecuritySupport = value; } }

		public bool ShowNavigation
		{
			get { return showNavigation; }
			// Setting this to true still yields to ManageButtons, which hides navigation during
			// saving.
			set { showNavigation = value; dataNavigator.Visible = showNavigation; }
		}

		public bool ShowEditor
		{
			get { return showEditor; }
			set { showEditor = value; dataEditor.Visible = showEditor; }
		}

		public bool AllowAdd
		{
			get
			{
				return dataEditor.AllowAdd;
			}
			set
			{
				dataEditor.AllowAdd = value;
			}
		}

		public bool AllowEdit
		{
			get
			{
				return dataEditor.AllowEdit;
			}
			set
			{
				dataEditor.AllowEdit = value;
			}
		}

		public bool AllowDelete
		{
			get
			{
				return dataEditor.AllowDelete;
			}
			set
			{
				dataEditor.AllowDelete = value;
			}
		}

		#endregion

	}
	#endregion
}
