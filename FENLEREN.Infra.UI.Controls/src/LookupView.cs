/*
 * Shows a popup form that lists rows in a read-only grid and lets the user filter them and pick
 * one. On Load it moves to MyLocation, fills the search combo from ColumnCollection, and builds
 * one table style with a label column per descriptor. It then fetches rows from Service, by
 * Criteria or all of them, or, with no Service, runs a copy of Query through QueryBFL. A search
 * sets a RowFilter on the table's default view. Accepting a row by button, double-click or Enter
 * fills the descriptors and the Value, CodeValue and TextValue results, raises Changed and closes;
 * Escape, Cancel or losing activation close without raising it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FENLEREN.Infra.Tiers.Interfaces;

namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// Summary description for LookupView.
	/// </summary>
	public class LookupView : System.Windows.Forms.Form
	{

        /// <summary>
        /// Only copied into the form title by its setter; nothing in this class splits it.
        /// </summary>
        private string _headerCaptions;

        /// <summary>
        /// When set, it is the data source for PopulateData and gives the grid style its table
        /// name; when null, _query must be set instead.
        /// </summary>
        private IBusinessFacadeLayerBase _service;
		/// <summary>
		/// Optional filter, passed to the service's GetByCriteria or and-ed with the query's own
		/// criteria.
		/// </summary>
		private FENLEREN.Data.Criteria _criteria;
		/// <summary>
		/// Operator of the column last searched, copied from its descriptor in
		/// PopulateSelectedData.
		/// </summary>
		private FENLEREN.Infra.UI.Controls.Enumeration.SearchOperator _searchOperator;
		private string _caption;
		private int _lookUpWidth;
		private int _lookUpHieght;

		/// <summary>
		/// The fetched table's DefaultView, set in PopulateData; the search and accept handlers
		/// index rows through it, so it must be set before any of them run.
		/// </summary>
		private DataView _dataView;

		private const int WS_POPUP			= unchecked((int)0x80000000);
		private const int WS_BORDER			= 0x00800000;
		private const int WS_VISIBLE		= 0x10000000;
		private const int WS_CLIPSIBLINGS	= 0x04000000;

		private const int WA_INACTIVE		= 0;

		/// <summary>
		/// Used with WA_INACTIVE in WndProc to close the popup when another window takes
		/// activation.
		/// </summary>
		private const int WM_ACTIVATE		= 6;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ComboBox cmbSearch;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.Button buttAccept;
		private System.Windows.Forms.Button buttReject;
		private CustomGrid lookupdataGrid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// _code, _text and _value hold the picked row's fields and keep their last values when the
		/// form closes without a pick.
		/// </summary>
		private string _code;
		private string _text;
		private object _value;
		/// <summary>
		/// _codeMember, _textMember and _valueMember are column names read from the picked row;
		/// each must name a column of the fetched table.
		/// </summary>
		private string _codeMember;
		private string _textMember;
		private string _valueMember;
		private FENLEREN.Data.Query _query;
		
		/// <summary>
		/// Starts as Persian, matching the designer's right-to-left layout and captions, so setting
		/// UIType to Persian first does nothing.
		/// </summary>
		FENLEREN.Infra.Common.Utils.UILanguageType m_UIType = FENLEREN.Infra.Common.Utils.UILanguageType.Persian ;

		public event System.EventHandler Changed;

		/// <summary>
		/// Raises Changed when someone has subscribed; an exception thrown by a subscriber reaches
		/// the caller.
		/// </summary>
		protected void OnChanged(System.EventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, e);
			}
		}

		public string CodeMember
		{
			get{return _codeMember;}
			set{_codeMember = value;}
		}
		public string TextMember
		{
			get{return _textMember;}
			set{_textMember = value;}
		}
		public string ValueMember
		{
			get{return _valueMember;}
			set{_valueMember = value;}
		}
		public object Value
		{
			get{return _value;}
		}
		public string CodeValue
		{
			get{return _code;}
		}
		public string TextValue
		{
			get{return _text;}
		}

		#region Public Properties

        public IBusinessFacadeLayerBase Service
		{
			get {return _service;}
			set {_service = value;}
		}

		[System.ComponentModel.Browsable(false)]
		public FENLEREN.Data.Query Query
		{
			get{return _query;}
			set{_query = value;}
		}

		public FENLEREN.Data.Criteria Criteria
		{
			get {return _criteria;}
			set {_criteria = value;}
		}

		/// <summary>
		/// Caption and HeaderCaptions both write the form title, so whichever is set last shows.
		/// </summary>
		public string Caption
		{
			get{return _caption;}
			set
			{
				_caption = value;
				this.Text = _caption;
			}
		}

		/// <summary>
		/// Setting it lays out the grid, search row and buttons again at once (see
		/// lookUpWidthChange).
		/// </summary>
		public int LookUpWidth
		{
			get{return _lookUpWidth;}
			set
			{
				_lookUpWidth = value;
				lookUpWidthChange();
			}
		}

		/// <summary>
		/// Values up to 307 only pin the form height at 307; larger ones grow the grid (see
		/// lookUpHieghtChange).
		/// </summary>
		public int LookUpHieght
		{
			get{return _lookUpHieght;}
			set
			{
				_lookUpHieght = value;
				lookUpHieghtChange();
			}
		}
		#endregion

		int _fetchRows = 10;

        /// <summary>
        /// Column descriptors in display order; item i of cmbSearch is the caption of descriptor i,
        /// which the search and accept code rely on.
        /// </summary>
        ColumnDescriptorCollection _columnCollection = null;
		/// <summary>
		/// Set by each mouse-down on the grid and read by double-click and Enter to skip picks made
		/// from the header area.
		/// </summary>
		bool _headerClick  = false;
		bool _besideRowClick = false;

		/// <summary>
		/// _caption is still null at this point, so the form title starts empty until Caption or
		/// HeaderCaptions sets it.
		/// </summary>
		public LookupView()
		{
			InitializeComponent();
            _criteria = null;
            this.Text = _caption;
            _columnCollection = new ColumnDescriptorCollection();
		}

        [System.ComponentModel.Description("Columns Header Captions seperated by '|' Character")]
        [System.ComponentModel.Category("Data")]
        public string HeaderCaptions
        {
            get { return _headerCaptions; }
            set 
            {
                _headerCaptions = value;
                this.Text = _headerCaptions;
            }
        }

        public ColumnDescriptorCollection ColumnCollection
        {
            get { return _columnCollection; }
            set { _columnCollection = value;}
        }

        [System.ComponentModel.Description("Number of Rows to Fetch")]
        [System.ComponentModel.Category("Data")]
        public int FetchRows
		{
			get{return _fetchRows;}
			// Values under 5 are ignored, so assigning 3 leaves the previous count in place.
			set {if (value >= 5) _fetchRows = value;}
		}

		[System.ComponentModel.DefaultValue(FENLEREN.Infra.Common.Utils.UILanguageType.Persian)]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public FENLEREN.Infra.Common.Utils.UILanguageType UIType
		{
			get{return m_UIType;}
			set 
			{
				// An unchanged value returns early; SetUIControls mirrors the layout on every
				// call, so a repeated call would flip it back.
				if ( value == m_UIType )
					return ;
				m_UIType = value ; 
				SetUIControls () ;
			}
		}

		/// <summary>
		/// Mirrors each control horizontally: the new Left is the form width minus the old Right,
		/// so with Width 340 a 24-wide button at Left 10 (Right 34) moves to Left 306. It then sets
		/// the reading direction and the two button captions for the chosen language.
		/// </summary>
		private void SetUIControls()
		{
			
			cmbSearch.Left = this.Width - cmbSearch.Right ;
			txtSearch.Left = this.Width - txtSearch.Right ;
			btnSearch.Left = this.Width - btnSearch.Right ;
			buttAccept.Left = this.Width - buttAccept.Right ;
			buttReject.Left = this.Width - buttReject.Right ;

			switch ( m_UIType )
			{
					//Persian Editor
				case FENLEREN.Infra.Common.Utils.UILanguageType.Persian :
					this.RightToLeft=System.Windows.Forms.RightToLeft.Yes;				
				
					buttReject.Text="انصراف";
					buttAccept.Text="تائيد";
					break;
						
					//English Editor
				case FENLEREN.Infra.Common.Utils.UILanguageType.English :
					
					this.RightToLeft=System.Windows.Forms.RightToLeft.No;				
				
					buttReject.Text="Cancel";
					buttAccept.Text="Ok";
					break;
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// A WM_ACTIVATE whose wParam is WA_INACTIVE means the popup lost activation; it closes
		/// then, before the base handler runs.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message	message)
		{
			if (message.Msg == WM_ACTIVATE && message.WParam.ToInt32() == WA_INACTIVE)
				Close();

			base.WndProc(ref message);
		}
		/// <summary>
		/// Escape goes through the Cancel button so it closes the same way; returning true stops
		/// further handling of the key.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			if (keyData == System.Windows.Forms.Keys.Escape)
			{
				buttReject.PerformClick();
				return true;
			}
			else
				return base.ProcessCmdKey(ref msg, keyData);
		}

		#region	Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LookupView));
			this.btnSearch = new System.Windows.Forms.Button();
			this.cmbSearch = new System.Windows.Forms.ComboBox();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.buttAccept = new System.Windows.Forms.Button();
			this.buttReject = new System.Windows.Forms.Button();
			this.lookupdataGrid = new CustomGrid();
			((System.ComponentModel.ISupportInitialize)(this.lookupdataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(254)))), ((int)(((byte)(254)))), ((int)(((byte)(224)))));
			this.btnSearch.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
			this.btnSearch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnSearch.Location = new System.Drawing.Point(10, 6);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(24, 24);
			this.btnSearch.TabIndex = 2;
			this.btnSearch.UseVisualStyleBackColor = false;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// cmbSearch
			// 
			this.cmbSearch.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cmbSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSearch.ItemHeight = 13;
			this.cmbSearch.Location = new System.Drawing.Point(220, 8);
			this.cmbSearch.Name = "cmbSearch";
			this.cmbSearch.Size = new System.Drawing.Size(98, 21);
			this.cmbSearch.TabIndex = 6;
			this.cmbSearch.SelectedIndexChanged += new System.EventHandler(this.cmbSearch_SelectedIndexChanged);
			// 
			// txtSearch
			// 
			this.txtSearch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.txtSearch.Location = new System.Drawing.Point(34, 8);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(176, 21);
			this.txtSearch.TabIndex = 1;
			this.txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearch_KeyPress);
			// 
			// buttAccept
			// 
			this.buttAccept.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(254)))), ((int)(((byte)(254)))), ((int)(((byte)(224)))));
			this.buttAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.buttAccept.ImageIndex = 0;
			this.buttAccept.Location = new System.Drawing.Point(180, 249);
			this.buttAccept.Name = "buttAccept";
			this.buttAccept.Size = new System.Drawing.Size(76, 26);
			this.buttAccept.TabIndex = 4;
			this.buttAccept.Text = "تائيد";
			this.buttAccept.UseVisualStyleBackColor = false;
			this.buttAccept.Click += new System.EventHandler(this.buttAccept_Click);
			// 
			// buttReject
			// 
			this.buttReject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(254)))), ((int)(((byte)(254)))), ((int)(((byte)(224)))));
			this.buttReject.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.buttReject.ImageIndex = 0;
			this.buttReject.Location = new System.Drawing.Point(84, 250);
			this.buttReject.Name = "buttReject";
			this.buttReject.Size = new System.Drawing.Size(76, 26);
			this.buttReject.TabIndex = 5;
			this.buttReject.Text = "انصراف";
			this.buttReject.UseVisualStyleBackColor = false;
			this.buttReject.Click += new System.EventHandler(this.buttReject_Click);
			// 
			// lookupdataGrid
			// 
			this.lookupdataGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.lookupdataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(254)))), ((int)(((byte)(224)))));
			this.lookupdataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lookupdataGrid.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
			this.lookupdataGrid.DataMember = "";
			this.lookupdataGrid.FlatMode = true;
			this.lookupdataGrid.GridLineColor = System.Drawing.Color.CornflowerBlue;
			this.lookupdataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.lookupdataGrid.Location = new System.Drawing.Point(2, 46);
			this.lookupdataGrid.Name = "lookupdataGrid";
			this.lookupdataGrid.ReadOnly = true;
			this.lookupdataGrid.RowHeadersVisible = false;
			this.lookupdataGrid.Size = new System.Drawing.Size(331, 200);
			this.lookupdataGrid.TabIndex = 3;
			this.lookupdataGrid.DoubleClick += new System.EventHandler(this.lookupdataGrid_DoubleClick);
			this.lookupdataGrid.CurrentCellChanged += new System.EventHandler(this.lookupdataGrid_CurrentCellChanged);
			this.lookupdataGrid.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.lookupdataGrid_PreviewKeyDown);
			this.lookupdataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lookupdataGrid_MouseDown);
			// 
			// LookupView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.LemonChiffon;
			this.ClientSize = new System.Drawing.Size(334, 283);
			this.ControlBox = false;
			this.Controls.Add(this.lookupdataGrid);
			this.Controls.Add(this.buttReject);
			this.Controls.Add(this.buttAccept);
			this.Controls.Add(this.txtSearch);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.cmbSearch);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LookupView";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ListOfValues_Load);
			this.Closed += new System.EventHandler(this.LookupView_Closed);
			((System.ComponentModel.ISupportInitialize)(this.lookupdataGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Screen point applied in Load; it stays (0,0) when MyLocation is never set.
		/// </summary>
		System.Drawing.Point _MyLocation;

		public System.Drawing.Point MyLocation
		{
			set {_MyLocation = value;}
		}

		/// <summary>
		/// The order matters: InitGrid must add the table style before PopulateData sets
		/// TableStyles[0].MappingName, and the combo must be filled before any search indexes
		/// descriptors by its SelectedIndex.
		/// </summary>
		private void ListOfValues_Load(object sender, System.EventArgs e)
		{
			Location = _MyLocation;
			FillcmbSearch();
			InitGrid();
			PopulateData();

		}

		/// <summary>
		/// Requires at least one descriptor, since Items[0] throws on an empty collection; the
		/// first caption becomes the default search column.
		/// </summary>
		private void FillcmbSearch()
		{
            foreach (ColumnDescriptor c in _columnCollection)
            {
                cmbSearch.Items.Add(c.Caption);
            }

            cmbSearch.Text = cmbSearch.Items[0].ToString();
            
		}

		/// <summary>
		/// With a Service it fetches by Criteria when one is set, else everything. Without one,
		/// Query must be set: Criteria is and-ed into a copy's criteria and QueryBFL runs that
		/// copy. The style's MappingName is then set to the result's table name so the label
		/// columns bind to it.
		/// </summary>
		private void PopulateData()
		{
			FENLEREN.Data.DataTableBase dataTable;
			if (_service != null)
			{
                
				if (_criteria != null)
					dataTable = _service.GetByCriteria(_criteria);
				else
					dataTable = _service.GetAll();
			}
			else
			{
				FENLEREN.Data.Query curQuery = _query.Copy();
				curQuery.Criteria = FENLEREN.Data.Criteria.AndCriteria(_criteria,curQuery.Criteria);
				FENLEREN.Infra.Tiers.QueryBFL queryBFL = new FENLEREN.Infra.Tiers.QueryBFL();
				dataTable = queryBFL.ExecuteDataTable(curQuery);
			}
			lookupdataGrid.TableStyles[0].MappingName = dataTable.TableName;
			lookupdataGrid.DataSource = dataTable;
			_dataView = dataTable.DefaultView;
            
        }

		/// <summary>
		/// Builds one table style holding a DataGridLabelColumn per descriptor, taking mapping
		/// name, header, width and alignment from it. With a Service the style maps to the
		/// service's table name; otherwise PopulateData fills it in. ExtendLastColumn then widens
		/// the last visible column to the grid's edge.
		/// </summary>
		private void InitGrid() 
		{
			DataGridTableStyle ts1 = new DataGridTableStyle();

			DataGridLabelColumn labelCol;
            
            foreach (ColumnDescriptor c in _columnCollection)
            {
                labelCol = new DataGridLabelColumn();
                labelCol.MappingName = c.ColumnName;
                labelCol.HeaderText = c.Caption;
                labelCol.Width = c.Width;
                labelCol.Alignment = c.Alignment  ;
              
                ts1.GridColumnStyles.Add(labelCol);
            }
			if (_service != null)
				ts1.MappingName = _service.Data.TableName;
           
			lookupdataGrid.TableStyles.Add(ts1);
			lookupdataGrid.ExtendLastColumn();
		}
		
		private void ListOfValues_Closed(object sender, System.EventArgs e)
		{
			Dispose(true);
		}

		/// <summary>
		/// Moving focus to the text box lets the user type the search text right after choosing the
		/// column.
		/// </summary>
		private void cmbSearch_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			txtSearch.Focus();
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			PopulateSelectedData();
		}

		/// <summary>
		/// The combo's SelectedIndex picks the descriptor. Center wraps the text in %, Left appends
		/// one and Right prepends one, so ab with Left gives Name like 'ab%'. Equal compares the
		/// whole text with only quotes doubled. Any other operator leaves the previous RowFilter in
		/// place. Rebinding the grid to the view shows the filtered rows.
		/// </summary>
		private void PopulateSelectedData()
		{
            string columnName = _columnCollection[cmbSearch.SelectedIndex].ColumnName;
            _searchOperator = _columnCollection[cmbSearch.SelectedIndex].SearchOperator;
			// Single quotes are doubled so that input such as O'Brien stays a valid RowFilter
			// string literal; in a like pattern *, %, [ and ] are bracketed to match themselves.
			string likeText = System.Text.RegularExpressions.Regex.Replace(txtSearch.Text.Trim().Replace("'", "''"), @"[\[\]*%]", "[$0]");
			// For 50% with Center the filter becomes Col like '%50[%]%', so the typed % is matched
			// literally.
			if (_searchOperator == FENLEREN.Infra.UI.Controls.Enumeration.SearchOperator.Center)
				_dataView.RowFilter = columnName + " like '%" + likeText + "%'";      

			else if (_searchOperator == FENLEREN.Infra.UI.Controls.Enumeration.SearchOperator.Equal)
				_dataView.RowFilter = columnName + " = '" + txtSearch.Text.Trim().Replace("'", "''") + "'";

			else if (_searchOperator == FENLEREN.Infra.UI.Controls.Enumeration.SearchOperator.Left)
				_dataView.RowFilter = columnName + " like '" + likeText + "%'";

			else if (_searchOperator == FENLEREN.Infra.UI.Controls.Enumeration.SearchOperator.Right)
				_dataView.RowFilter = columnName + " like '%" + likeText + "'";

			lookupdataGrid.DataSource = _dataView;
		}

		/// <summary>
		/// Enter runs the search and is marked handled so the text box does not take the carriage
		/// return; Escape cancels.
		/// </summary>
		private void txtSearch_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				PopulateSelectedData();
				e.Handled = true;
			}
			else if (e.KeyChar == (char)Keys.Escape)
				buttReject.PerformClick();
		}

		/// <summary>
		/// With no current row it just closes, leaving earlier results untouched and Changed
		/// unraised. Otherwise it copies each descriptor's column from the current row into its
		/// Value and reads the value, code and text members. It then raises Changed so listeners
		/// can read them, and closes. The double-click and Enter handlers repeat these steps.
		/// </summary>
		private void buttAccept_Click(object sender, System.EventArgs e)
		{
			if (!HasCurrentRow)
			{
				Close();
				return;
			}
            string columnName = _columnCollection[cmbSearch.SelectedIndex].ColumnName;
            foreach (ColumnDescriptor column in _columnCollection)
            {
                column.Value = _dataView[lookupdataGrid.CurrentRowIndex][column.ColumnName].ToString();
            }
			// Value keeps the raw field, so it may be DBNull; the code and text are strings from
			// ToString.
			_value = _dataView[lookupdataGrid.CurrentRowIndex][_valueMember];
			_code = _dataView[lookupdataGrid.CurrentRowIndex][_codeMember].ToString();
			_text = _dataView[lookupdataGrid.CurrentRowIndex][_textMember].ToString();
			OnChanged(e);
			Close();
		}

		/// <summary>
		/// The grid's current row is a row of the view; an empty grid has none (-1, or 0 under Mono).
		/// </summary>
		private bool HasCurrentRow
		{
			get { return lookupdataGrid.CurrentRowIndex >= 0 && lookupdataGrid.CurrentRowIndex < _dataView.Count; }
		}

		/// <summary>
		/// Lays the controls out from the new width. For 400 the grid is 375 wide at (10,40), the
		/// text box 187 and the combo 125. The combo sits at x 259, one pixel inside the grid's
		/// right edge. Accept goes to x 197 and Cancel ends 10 pixels left of the grid's centre,
		/// both at grid height plus 50.
		/// </summary>
		private void lookUpWidthChange()
		{
			if (_lookUpWidth < 200)
				this.Width = 200;
			this.Width = _lookUpWidth;
			lookupdataGrid.Width = _lookUpWidth - 25;
			lookupdataGrid.Location = new System.Drawing.Point(10,40);
			txtSearch.Width = lookupdataGrid.Width / 2;
			cmbSearch.Width = lookupdataGrid.Width / 3;
			btnSearch.Location = new System.Drawing.Point(lookupdataGrid.Left,8);
			txtSearch.Location = new System.Drawing.Point(lookupdataGrid.Left + btnSearch.Width,8);
			cmbSearch.Location=new System.Drawing.Point(lookupdataGrid.Left + lookupdataGrid.Width - cmbSearch.Width - 1,8);
			buttAccept.Location = new System.Drawing.Point((lookupdataGrid.Width  / 2 ) + 10,lookupdataGrid.Height + 50);
			buttReject.Location = new System.Drawing.Point((lookupdataGrid.Width  / 2 ) - 10 - buttReject.Width,lookupdataGrid.Height + 50);
		}

		/// <summary>
		/// Heights above 307 grow the form to that size and move the grid bottom and both buttons
		/// by the change from the current height, so going from 307 to 407 the grid gains 100 and
		/// the buttons drop 100. Heights under 307 reset the form to 307 without moving controls;
		/// exactly 307 does nothing.
		/// </summary>
		private void lookUpHieghtChange()
		{
			if (_lookUpHieght > 307)
			{
				int difference = _lookUpHieght - this.Height;
				this.Height = _lookUpHieght;
				lookupdataGrid.Height += difference;
				buttAccept.Location = new System.Drawing.Point(buttAccept.Location.X,buttAccept.Location.Y + difference);
				buttReject.Location = new System.Drawing.Point(buttReject.Location.X,buttReject.Location.Y + difference);
			}
			else if (_lookUpHieght < 307)
				this.Height = 307;
		}

		/// <summary>
		/// Selects the whole row of the current cell so the highlight follows keyboard and mouse
		/// moves.
		/// </summary>
		private void lookupdataGrid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			lookupdataGrid.Select(lookupdataGrid.CurrentRowIndex);
		}

		private void buttReject_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Disposes the form as soon as it closes, so each lookup needs a new instance; results can
		/// be read in the Changed handler.
		/// </summary>
		private void LookupView_Closed(object sender, System.EventArgs e)
		{
			Dispose(true);
		}

		/// <summary>
		/// Ignores double-clicks whose last mouse-down landed outside the data rows, such as on a
		/// column header, so clicking headers does not pick a row.
		/// </summary>
		private void lookupdataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			if (!_headerClick && HasCurrentRow)
			{
                string columnName = _columnCollection[cmbSearch.SelectedIndex].ColumnName;
                foreach (ColumnDescriptor column in _columnCollection)
                {
                    column.Value = _dataView[lookupdataGrid.CurrentRowIndex][column.ColumnName].ToString();
                }
				_value = _dataView[lookupdataGrid.CurrentRowIndex][_valueMember];
				_code = _dataView[lookupdataGrid.CurrentRowIndex][_codeMember].ToString();
				_text = _dataView[lookupdataGrid.CurrentRowIndex][_textMember].ToString();
				OnChanged(e);
				Close();
			}
		}

		/// <summary>
		/// HitTest returns -1 for the row when the point is not over a data row, and -1 for the
		/// column when it is beside the columns; both flags are reset first so each press stands
		/// alone.
		/// </summary>
		private void lookupdataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_headerClick = false;
			_besideRowClick = false;
			int rowIndex = lookupdataGrid.HitTest(new System.Drawing.Point(e.X,e.Y)).Row;
			int colIndex = lookupdataGrid.HitTest(new System.Drawing.Point(e.X,e.Y)).Column;
			if (rowIndex == -1)
				_headerClick = true;
			if (colIndex == -1)
				_besideRowClick = true;
		}

		/// <summary>
		/// Enter on the grid picks the current row as Accept does, unless the last mouse-down was
		/// outside the rows; Escape cancels.
		/// </summary>
		private void lookupdataGrid_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			if (e.KeyData == System.Windows.Forms.Keys.Return)
			{
				if (!_headerClick && HasCurrentRow)
				{
                    string columnName = _columnCollection[cmbSearch.SelectedIndex].ColumnName;
                    foreach (ColumnDescriptor column in _columnCollection)
                    {
                        column.Value = _dataView[lookupdataGrid.CurrentRowIndex][column.ColumnName].ToString();
                    }
					_value = _dataView[lookupdataGrid.CurrentRowIndex][_valueMember];
					_code = _dataView[lookupdataGrid.CurrentRowIndex][_codeMember].ToString();
					_text = _dataView[lookupdataGrid.CurrentRowIndex][_textMember].ToString();
					OnChanged(e);
					Close();
				}
			}
			else if (e.KeyData == System.Windows.Forms.Keys.Escape)
			{
				buttReject.PerformClick();
			}
		}
	}

#region DataGridLabelColumn

	/// <summary>
	/// DataGrid that stretches its last visible column to fill the client width, on request and
	/// after every size change.
	/// </summary>
	internal class CustomGrid : System.Windows.Forms.DataGrid
	{
		public CustomGrid()
		{
		}
		
		/// <summary>
		/// Works on the first table style only. The usable width is the client width less 4, and
		/// less the scrollbar width when that shows. Trailing zero-width columns are skipped, and
		/// the column found grows by the free space when all columns fit. With a client width of
		/// 331 and no scrollbar the usable width is 327. A row header of 35 and columns of 100, 80
		/// and 60 sum to 275, so the last column grows by 52 to 112. Columns already too wide stay
		/// unchanged.
		/// </summary>
		public void ExtendLastColumn()
		{
			if (TableStyles.Count == 0)
				return;
			int i;
			int columnsCount = TableStyles[0].GridColumnStyles.Count;
			if (columnsCount == 0)
				return;
			int lastColumnWidth = TableStyles[0].GridColumnStyles[columnsCount-1].Width;
			int gridWidth;
			gridWidth = ClientSize.Width;
			if( VertScrollBar.Visible)
				gridWidth -= SystemInformation.VerticalScrollBarWidth + 4;
			else
				gridWidth -= 4;
			int columnsWidth = TableStyles[0].RowHeaderWidth;
			for (i=0;i<columnsCount-1;++i)
				columnsWidth += TableStyles[0].GridColumnStyles[i].Width;
			int fittedWidth = columnsWidth + lastColumnWidth;
			int iterations = 1;
			while ((TableStyles[0].GridColumnStyles[columnsCount-iterations].Width == 0) && (columnsCount > iterations))
				iterations++;
			if (columnsCount < iterations)
				return;
			if (fittedWidth > gridWidth)
				return;
			if (columnsWidth < gridWidth)
				TableStyles[0].GridColumnStyles[columnsCount-iterations].Width += gridWidth - fittedWidth;					
		}

		/// <summary>
		/// Re-fits after each resize; widths from earlier fits count in the sum, so growing the
		/// grid adds only the new free space.
		/// </summary>
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			ExtendLastColumn();
		}			
	}

	/// <summary>
	/// Read-only text column: the editing overrides do nothing and Commit always succeeds, so cells
	/// only display values.
	/// </summary>
	internal class DataGridLabelColumn : System.Windows.Forms.DataGridColumnStyle
	{
		private int _cellWidth = 60;
		private int _cellHeight = 20;
		private int yMargin = 1;
		private bool _readOnly = true;
		private bool _required = false;
        private bool _hidden = false;
		private bool baseTable = true;
		private string defaultValue = "";


		public DataGridLabelColumn()
		{
			// Text defaults to right alignment and null cells to empty text.
			this.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.NullText = "";
		}

        /// <summary>
        /// Hiding sets Width to 0, which ExtendLastColumn treats as hidden; unhiding does not bring
        /// the old width back.
        /// </summary>
        public bool Hidden
        {
            get {return _hidden;}
            set 
            {
                _hidden = value;
                if (value)
                    Width = 0;
            }
        }

		public bool BaseTable
		{
			get {return baseTable;}
			set {baseTable = value;}
		}
		public string DefaultValue
		{
			get {return defaultValue;}
			set {defaultValue = value;}
		}
		public bool Required
		{
			get{return _required;}
		}


		/// <summary>
		/// Any assignment leaves the column read-only.
		/// </summary>
		public override bool ReadOnly
		{
            get { return _readOnly; }
			set{_readOnly = true;}
		}

		public int CellWidth
		{
			get{return this._cellWidth;}
			set{this._cellWidth = value;}
		}
		public int CellHeight
		{
			get {return this._cellHeight;}
			set {this._cellHeight = value;}
		}
		
		#region Overrides
		protected override void Abort(int rowNum)
		{
		}
        protected override void Edit(System.Windows.Forms.CurrencyManager Source,
			int Rownum, System.Drawing.Rectangle Bounds, bool ReadOnly,
            string InstantText, bool CellIsVisible)
		{
		}
		protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource, int rowNum)
		{
			return true;
		}
		/// <summary>
		/// Rows take the fixed CellHeight, 20 by default, whatever the value.
		/// </summary>
		protected override int GetMinimumHeight() 
		{
            return CellHeight;
		}
		protected override int GetPreferredHeight(System.Drawing.Graphics g, object value) 
        {
			return CellHeight;
		}
		protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, object value) 
		{
			return new System.Drawing.Size(CellWidth, CellHeight);
		}
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, 
			int RowNum)
		{
			Paint(g, Bounds, Source, RowNum, false);
		}
        /// <summary>
        /// Fills the cell with the table style's back colour and draws the value in the grid font,
        /// with null and DBNull shown as NullText.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, 
            int RowNum, bool AlignToRight)
		{
            object value = GetColumnValueAtRow( Source, RowNum );        
                    
			string s;
            if (value == null || value == System.DBNull.Value)
				s = NullText;
			else
				s = value.ToString();

			Brush backBrush = new SolidBrush(DataGridTableStyle.BackColor);
			Brush foreBrush = new SolidBrush(DataGridTableStyle.ForeColor);
         
			// Clear column
			g.FillRectangle(backBrush, Bounds);
			// Draw as a regular text column
			g.DrawString(s, this.DataGridTableStyle.DataGrid.Font, foreBrush, Bounds );
            
		}
        /// <summary>
        /// Used with brushes from the grid; converts the value the same way and hands off to
        /// PaintText.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, System.Windows.Forms.CurrencyManager Source, 
			int RowNum, System.Drawing.Brush BackBrush, System.Drawing.Brush ForeBrush, bool AlignToRight)
		{
            object value = GetColumnValueAtRow( Source, RowNum );     
			string s;
			if (value == null || value == System.DBNull.Value)
				s = NullText;
			else
				s = value.ToString();
			PaintText(g, Bounds, s, BackBrush, ForeBrush, AlignToRight);
		}

		#endregion

		/// <summary>
		/// With AlignToRight the text runs right to left and keeps the default Near alignment,
		/// which then sits at the right edge. Otherwise Alignment maps Left, Right and Center to
		/// Near, Far and Center. The cell is filled with the back brush before the text is drawn.
		/// </summary>
		private void PaintText(System.Drawing.Graphics g, System.Drawing.Rectangle TextBounds, string Text, System.Drawing.Brush BackBrush, 
			System.Drawing.Brush ForeBrush, bool AlignToRight) 
		{
			System.Drawing.Rectangle rect = TextBounds;
			System.Drawing.RectangleF bounds = rect;
			
			// Draw text with offset formatting
			StringFormat format = new StringFormat();
			if (AlignToRight) 
			{
				format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			} 
			else 
			{
				switch (Alignment) 
				{
					case System.Windows.Forms.HorizontalAlignment.Left:
						format.Alignment = StringAlignment.Near;
						break;
					case System.Windows.Forms.HorizontalAlignment.Right:
						format.Alignment = StringAlignment.Far;
						break;
					case System.Windows.Forms.HorizontalAlignment.Center:
						format.Alignment = StringAlignment.Center;
						break;
				}
			}

			g.FillRectangle(BackBrush, rect);

			rect.Offset(0, yMargin);
			rect.Height -= yMargin;

			g.DrawString(Text, this.DataGridTableStyle.DataGrid.Font, ForeBrush, bounds, format);
			format.Dispose();
		
		}
	}
#endregion DataGridLabelColumn

}
