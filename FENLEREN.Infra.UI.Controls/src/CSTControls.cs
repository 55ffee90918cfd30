/*
 * Three WinForms pieces share the FENLEREN.Infra.UI.Controls namespace. PromptProvider keeps a
 * text label and a red asterisk label beside a target control, and recomputes their position
 * whenever the control moves, resizes, changes parent or changes visibility. RadioButton adds a
 * string Value and an internal lock that swallows clicks. RichTextBox implements IControl,
 * exchanges its content as RTF byte arrays and owns a PromptProvider whose asterisk follows its
 * Required flag. SectionGridSelectorLookup is a form that, on Load, builds grid columns and then
 * binds a table with an added checkbox column; OK inserts one record through Service for each
 * checked row.
 */
using System; 

namespace FENLEREN.Infra.UI.Controls 
{ 
	using System.ComponentModel;
	using System.Windows.Forms;  
	 
	/// <summary>
	/// Places both labels as siblings of the target inside the target's parent, so their
	/// coordinates are in the parent's client space, the same space as the target's Left and Top.
	/// </summary>
	[ToolboxItem(false)]
	public class PromptProvider :System.ComponentModel.Component
	{
		/// <summary>
		/// Only the control-taking constructor assigns this; the container and parameterless
		/// constructors leave it null, and Dispose checks for that.
		/// </summary>
		private System.Windows.Forms.Control _Control;
		/// <summary>
		/// Created lazily the first time Prompt becomes non-empty and disposed again when Prompt is
		/// emptied; every handler checks it for null before repositioning.
		/// </summary>
		private Label _PromptControl;
		/// <summary>
		/// Exists only while MandatorySign is true and the target reports Required; otherwise it is
		/// null.
		/// </summary>
		private Label _MandatorySignControl;
		/// <summary>
		/// Which corner of the target the labels hang from; defaults set in InitializeComponent are
		/// TopRight with OffsetX 10 and OffsetY 3.
		/// </summary>
		private OffsetPointStyle _OffsetCorner;
		private int _OffsetX;
		private int _OffsetY;
		private string _Prompt;
		private bool _MandatorySign;
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Subscribes to four target events so the labels track the target; Dispose removes the
		/// same four handlers.
		/// </summary>
		public PromptProvider(System.Windows.Forms.Control control)
		{
			_Control = control;
			_Control.Move += new EventHandler(Control_Move);
			_Control.ParentChanged += new EventHandler(Control_ParentChanged);
			_Control.Resize += new EventHandler(Control_Resize);
			_Control.VisibleChanged += new EventHandler(Control_VisibleChanged);

			// This call is required by the Component Designer.
			InitializeComponent();
		}
		public PromptProvider(System.ComponentModel.IContainer container)
		{
			container.Add(this);

			// This call is required by the Designer.
			InitializeComponent(); 
		}
		public PromptProvider()  
		{
			// This call is required by the Designer.
			InitializeComponent();
		}  
		/// <summary>
		/// Assigns the backing fields directly rather than the properties, so no label is created
		/// here even though _MandatorySign starts true.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			_OffsetCorner = OffsetPointStyle.TopRight;
			_OffsetX = 10;
			_OffsetY = 3;
			_Prompt="";
			_MandatorySign=true;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only explicit disposal unhooks the handlers and disposes the labels; the finalizer
			// path passes false and touches no managed objects.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				// Removing a freshly created delegate works because delegates compare equal by
				// target and method. A provider built without a control has none to unhook.
				if (_Control != null)
				{
					_Control.Move -= new EventHandler(Control_Move);
					_Control.ParentChanged -= new EventHandler(Control_ParentChanged);
					_Control.Resize -= new EventHandler(Control_Resize);
					_Control.VisibleChanged -= new EventHandler(Control_VisibleChanged);
				}
				if ( _MandatorySignControl != null )
					_MandatorySignControl.Dispose();
				if ( _PromptControl != null )
					_PromptControl.Dispose();
			}
			base.Dispose( disposing );
		} 
		#endregion
		/// <summary>
		/// Component.Dispose suppresses finalization, so this runs only for a provider that was
		/// never disposed.
		/// </summary>
		~PromptProvider() 
		{ 
			Dispose(false); 
		}   

		[DefaultValue("")]		
		public string Prompt
		{
			get { return _Prompt; }
			set
			{
				// The text is also pushed into IControl.FarsiName when the target implements
				// IControl. A non-empty value creates the label once and then only updates its
				// Text. An empty value removes the label from the parent and disposes it.
				_Prompt = value;
				if (_Control is IControl)
					((IControl)_Control).FarsiName = _Prompt;
				if ( _Prompt != string.Empty )
				{
					if ( _PromptControl == null )
					{
						_PromptControl = new Label();
						_PromptControl.AutoSize = true;
						_PromptControl.BackColor = System.Drawing.Color.Transparent;
						// Positioned before it is added; the left corners use the label's own
						// Width in the calculation.
						MovePromptControl();
						// With no parent yet the label stays detached, and Control_ParentChanged
						// adds it once the target gets a parent.
						if ( _Control.Parent != null )
							_Control.Parent.Controls.Add(_PromptControl);
					}
					_PromptControl.Text = _Prompt;
				}
				else
				{
					if ( _PromptControl != null )
					{
						if ( _Control.Parent != null )
							_Control.Parent.Controls.Remove(_PromptControl);
						_PromptControl.Dispose();
						_PromptControl = null;
					}
				}
			}
		}
		[DefaultValue(true)]
		public bool MandatorySign
		{
			get { return _MandatorySign; }
			set
			{
				_MandatorySign = value;
				// Casts the target to IControl, so the target must implement it. The asterisk
				// appears only when both this flag and Required are true; an existing asterisk is
				// kept, not rebuilt.
				if ( _MandatorySign && ((IControl)_Control).Required )
				{
					if ( _MandatorySignControl == null )
					{
						_MandatorySignControl = new Label();
						_MandatorySignControl.AutoSize = true;
						_MandatorySignControl.ForeColor = System.Drawing.Color.Red;
						_MandatorySignControl.Font = new System.Drawing.Font("Verdana", 8, System.Drawing.FontStyle.Bold);
						_MandatorySignControl.Text = "*";
						_MandatorySignControl.BackColor = System.Drawing.Color.Transparent;
						MoveMandatorySignControl();
						if (_Control.Parent != null)
							_Control.Parent.Controls.Add(_MandatorySignControl);
					}
				}
				else
				{
					if ( _MandatorySignControl != null )
					{
						if ( _Control.Parent != null )
							_Control.Parent.Controls.Remove(_MandatorySignControl);
						_MandatorySignControl.Dispose();
						_MandatorySignControl = null;
					}
				}
			}
		}    
		/// <summary>
		/// Each offset or corner change repositions whichever labels currently exist.
		/// </summary>
		[DefaultValue(10)]
		public int OffsetX
		{
			get { return _OffsetX; }
			set
			{
				_OffsetX = value;
				if ( _PromptControl != null )
					MovePromptControl();
				if ( _MandatorySignControl != null )
					MoveMandatorySignControl();
			}
		}
		[DefaultValue(3)]
		public int OffsetY
		{
			get { return _OffsetY; }
			set
			{
				_OffsetY = value;
				if ( _PromptControl != null )
					MovePromptControl();
				if ( _MandatorySignControl != null )
					MoveMandatorySignControl();
			}
		}
		[DefaultValue(OffsetPointStyle.TopRight)]
		public OffsetPointStyle OffsetCorner
		{
			get { return _OffsetCorner; }
			set
			{
				_OffsetCorner = value;
				if ( _PromptControl != null )
					MovePromptControl();
				if ( _MandatorySignControl != null )
					MoveMandatorySignControl();
			}
		}
		private void Control_Resize(object sender, EventArgs e)
		{
			if ( _PromptControl != null )
				MovePromptControl();
			if ( _MandatorySignControl != null )
				MoveMandatorySignControl();
		}
		/// <summary>
		/// Mirrors the target's visibility onto both labels, so hiding the target hides its prompt
		/// and asterisk too.
		/// </summary>
		private void Control_VisibleChanged(object sender, EventArgs e)
		{
			if ( _PromptControl != null )
				_PromptControl.Visible = _Control.Visible;
			if ( _MandatorySignControl != null )
				_MandatorySignControl.Visible = _Control.Visible;
		}
		private void Control_Move(object sender, EventArgs e)
		{
			if ( _PromptControl != null )
				MovePromptControl();
			if ( _MandatorySignControl != null )
				MoveMandatorySignControl();
		}
		/// <summary>
		/// A label that was never parented is added to the new parent's Controls; one that already
		/// has a parent is moved by reassigning Parent. It is then repositioned relative to the
		/// target.
		/// </summary>
		private void Control_ParentChanged(object sender, EventArgs e)
		{    
			if ( _PromptControl != null )
			{
				if ( _PromptControl.Parent == null )
					_Control.Parent.Controls.Add(_PromptControl);
				else
					_PromptControl.Parent = _Control.Parent;
				MovePromptControl();
			}
			if ( _MandatorySignControl != null )
			{
				if ( _MandatorySignControl.Parent == null )
					_Control.Parent.Controls.Add(_MandatorySignControl);
				else
					_MandatorySignControl.Parent = _Control.Parent;
				MoveMandatorySignControl();
			}
		}

		/// <summary>
		/// Left corners put the label's right edge at the target's left edge, and right corners
		/// start the label at the target's right edge; bottom corners add the target's Height. For
		/// example, with target Left 100, Width 80, Top 50 and label width 40, TopRight gives (190,
		/// 53) and TopLeft gives (70, 53). Any other corner value leaves Location unchanged.
		/// </summary>
		private void MovePromptControl()
		{
			switch (_OffsetCorner)
			{
				case OffsetPointStyle.BottomLeft:
					_PromptControl.Location = new System.Drawing.Point(_Control.Left - _PromptControl.Width + _OffsetX, _Control.Top + _Control.Height + _OffsetY);
					break;
				case OffsetPointStyle.BottomRight:
					_PromptControl.Location = new System.Drawing.Point(_Control.Left + _Control.Width + _OffsetX, _Control.Top + _Control.Height + _OffsetY);
					break;
				case OffsetPointStyle.TopLeft:
					_PromptControl.Location = new System.Drawing.Point(_Control.Left - _PromptControl.Width + _OffsetX, _Control.Top + _OffsetY);
					break;
				case OffsetPointStyle.TopRight:
					_PromptControl.Location = new System.Drawing.Point(_Control.Left + _Control.Width + _OffsetX, _Control.Top + _OffsetY);
					break;
			}
		}
		/// <summary>
		/// Uses the same anchors as the prompt but shifts 10 px toward the target horizontally
		/// (plus on left corners, minus on right) and 2 px down. With target Left 100, Width 80,
		/// Top 50 and defaults, TopRight gives (180, 55).
		/// </summary>
		private void MoveMandatorySignControl()
		{
			switch (_OffsetCorner)
			{
				case OffsetPointStyle.BottomLeft:
					_MandatorySignControl.Location = new System.Drawing.Point(_Control.Left - _MandatorySignControl.Width + _OffsetX + 10, _Control.Top + _Control.Height + _OffsetY + 2);
					break;
				case OffsetPointStyle.BottomRight:
					_MandatorySignControl.Location = new System.Drawing.Point(_Control.Left + _Control.Width + _OffsetX - 10, _Control.Top + _Control.Height + _OffsetY + 2);
					break;
				case OffsetPointStyle.TopLeft:
					_MandatorySignControl.Location = new System.Drawing.Point(_Control.Left - _MandatorySignControl.Width + _OffsetX + 10, _Control.Top + _OffsetY + 2);
					break;
				case OffsetPointStyle.TopRight:
					_MandatorySignControl.Location = new System.Drawing.Point(_Control.Left + _Control.Width + _OffsetX - 10, _Control.Top + _OffsetY + 2);
					break;
			}
		}
	}     
} 
  
namespace FENLEREN.Infra.UI.Controls 
{ 
	using System;
	using System.Windows.Forms;
	using System.Drawing; 

	/// <summary>
	/// Value holds arbitrary text and starts empty. While EditLock is set, a click reaches neither
	/// the base handling that checks the button nor the Click event.
	/// </summary>
	[ToolboxBitmap(typeof (System.Windows.Forms.RadioButton))]
	public class RadioButton : System.Windows.Forms.RadioButton
	{   
		private string _value;
		private bool _editLock;

		public RadioButton():base()
		{
			_value = "";
		}
		public string Value
		{
			get {return this._value;}
			set {this._value=value;}
		}
		protected override void OnClick(EventArgs e)
		{
			if(!this._editLock)
				base.OnClick (e);
		}
		internal bool EditLock
		{
			get {return this._editLock;}
			set {this._editLock=value;}
		}
	}
} 
  
namespace FENLEREN.Infra.UI.Controls 
{ 
	using System.ComponentModel; 
	using System.Windows.Forms; 
	using System.Drawing; 
	using FENLEREN.Infra.Common.Utils;

	/// <summary>
	/// Exposes its content to IControl callers as RTF bytes, or DBNull when it is empty.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.RichTextBox))]  
	public class RichTextBox : System.Windows.Forms.RichTextBox, FENLEREN.Infra.UI.Controls.IControl 
	{ 
		private bool _Required;
		private string _FarsiName; 
		private bool _Resetable; 
		private string _DataMember; 
		private ControlFocusStyle _FocusStyle; 
		private ErrorProvider _errProvider; 
		private KeyboardLanguages _language; 
		private PromptProvider _promptProvider;
		private string _DefaultValue;   


		/// <summary>
		/// Both constructors set identical defaults and give the box its own PromptProvider bound
		/// to this instance; _Required starts false directly, so no asterisk is shown initially.
		/// </summary>
		public RichTextBox(System.ComponentModel.IContainer container)  
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
			InitializeComponent();
			_Required = false;
			_FarsiName = ""; 
			_Resetable = false; 
			_DataMember = "";      
			_DefaultValue = "";
			_FocusStyle = ControlFocusStyle.EnterAndLeave;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			_promptProvider = new PromptProvider(this);
		}  

		public RichTextBox():base()
		{
		    InitializeComponent();
			_Required = false;
			_FarsiName = ""; 
			_Resetable = false; 
			_DataMember = "";      
			_DefaultValue = "";
			_FocusStyle = ControlFocusStyle.EnterAndLeave;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			_promptProvider = new PromptProvider(this);
		}   

		public string DefaultValue
		{
			get { return _DefaultValue; }   
			set { _DefaultValue = value; }   
		}   

		/// <summary>
		/// Disposing the provider unhooks its four handlers from this box and disposes any labels
		/// it placed in the parent.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				_promptProvider.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
        
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PromptProvider PromptProvider
		{
			get {return _promptProvider;}
		}   
		public bool Required
		{
			get {return _Required;}
			set
			{
				_Required = value; 
				// Reassigning MandatorySign to itself makes the provider re-evaluate the asterisk
				// with the new Required value. For example, switching Required from false to true
				// while MandatorySign is true creates the asterisk, and switching it back removes
				// it.
				_promptProvider.MandatorySign = _promptProvider.MandatorySign;
			}
		}
		public void ClearError() 
		{  
			Module.ClearErrorProviderMessage(this, ref _errProvider);
		}  
		/// <summary>
		/// Empty Text yields DBNull; otherwise the whole document is saved as RichText into a
		/// memory stream and returned as a byte array.
		/// </summary>
		object IControl.GetValue() 
		{
			if(this.Text=="")
				return System.DBNull.Value;
			using(System.IO.MemoryStream ms=new System.IO.MemoryStream()){ 
				SaveFile(ms, RichTextBoxStreamType.RichText);
				ms.Flush();
				return ms.ToArray();
			}
		} 
		/// <summary>
		/// Restores the default as plain Text, not as RTF.
		/// </summary>
		void IControl.Reset() 
		{
			this.Text=_DefaultValue;
		} 
		public bool Resetable
		{   
			get
			{
				return _Resetable;
			}
			set
			{
				_Resetable = value;
			}
		} 
		/// <summary>
		/// Null or DBNull clears the content; any other value must be a byte array holding
		/// RichText, or the cast throws InvalidCastException.
		/// </summary>
		void IControl.SetValue( object value) 
		{
			if(value==null || value.Equals(System.DBNull.Value))
				Rtf="";
			else	
				using(System.IO.MemoryStream ms=new System.IO.MemoryStream((byte[])value)){
					LoadFile(ms,RichTextBoxStreamType.RichText);
				}
		}   

		public string FarsiName
		{
			get {return _FarsiName;} 
			set {_FarsiName = value;}
		}
		void IControl.Select()
		{
			base.Select();
		}
		public void SetError(string message)
		{
			Module.SetErrorProviderMessage(this, ref _errProvider, message);
		}
		public string DataMember
		{
			get {return _DataMember;} 
			set {_DataMember = value;}
		}
		/// <summary>
		/// The edit lock maps directly onto ReadOnly.
		/// </summary>
		bool IControl.EditLock
		{
			get {return this.ReadOnly;}
			set {this.ReadOnly = value;}
		}   
		public ControlFocusStyle FocusStyle
		{
			get {return _FocusStyle;}
			set {_FocusStyle = value;}
		}
		public KeyboardLanguages Language
		{
			get {return _language;}
			set {_language = value;}
		}
		/// <summary>
		/// Inside the class, this.Focus() binds to the inherited public Control.Focus rather than
		/// this explicit member, so it does not recurse; its bool result is discarded.
		/// </summary>
		void IControl.Focus()
		{
			this.Focus();
		}
		bool IControl.Visible
		{
			get => Visible;
			set => Visible = value;
		}
	} 
} 

namespace FENLEREN.Infra.UI.Controls
{  
	using System.ComponentModel; 
	using System.Drawing; 
	using System.Data; 
	using System.Windows.Forms; 

	/// <summary>
	/// Lists candidate rows with a checkbox per row and inserts the checked ones through Service,
	/// pairing each with the code given by CodeValue.
	/// </summary>
	public class SectionGridSelectorLookup : System.Windows.Forms.Form  
	{
		private FENLEREN.Infra.Tiers.Interfaces.IBusinessFacadeLayerBase _service;
		private FENLEREN.Infra.Tiers.Interfaces.IBusinessFacadeLayerBase _listService; 
		private FENLEREN.Data.Criteria _criteria;
		private string _caption;
		private const int WA_INACTIVE= 0;
		private const int WM_ACTIVATE= 0x000006;
		private System.ComponentModel.IContainer components; 
		private string _codeMember; 
		private string _valueMember;
		/// <summary>
		/// Write-only through CodeValue; the same value is written into the CodeMember column of
		/// every inserted row.
		/// </summary>
		private string _code; 
		private FENLEREN.Data.Query _query; 
		private DataView _dataView; 
		private Janus.Windows.GridEX.GridEX lookupdataGrid; 
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk; 
		private System.Windows.Forms.ImageList imlButtons; 
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;  
		

		public string CodeMember
		{
			get{ return _codeMember; }
			set{ _codeMember = value; }
		} 
		public string CodeValue 
		{
			set{_code=value;}
		} 
		public string ValueMember
		{
			get{return _valueMember;}
			set{_valueMember=value;}
		}        
        

		public FENLEREN.Infra.Tiers.Interfaces.IBusinessFacadeLayerBase Service
		{
			get {return _service;} 
			set {_service = value;}
		}  
		public FENLEREN.Infra.Tiers.Interfaces.IBusinessFacadeLayerBase ListService
		{
			get {return _listService;} 
			set {_listService = value;}
		}  
		[Browsable(false)]
		public FENLEREN.Data.Query Query 
		{    
			get { return _query; }          
			set { _query = value; }
		}   

		public FENLEREN.Data.Criteria Criteria
		{
			get{ return _criteria; }
			set{ _criteria = value; }
		}   
		 

		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		} 


		private ColumnDescriptorCollection _columnCollection = null; 
		public ColumnDescriptorCollection ColumnCollection
		{
			get{return this._columnCollection;}
			set{this._columnCollection = value;} 
		}  

		/// <summary>
		/// Uses ListService when set, filtered by Criteria if present. Otherwise it copies Query,
		/// so the stored query's criteria stay unchanged, ANDs Criteria into the copy and runs it
		/// through QueryBFL. That path requires Query to be set.
		/// </summary>
		private void PopulateData()
		{
			FENLEREN.Data.DataTableBase table;
			if ( _listService != null )
			{
				if ( _criteria != null ) 
					table = _listService.GetByCriteria(_criteria);
				else 
					table = _listService.GetAll();
			} 
			else 
			{     
				FENLEREN.Data.Query tempQuery = _query.Copy();
				tempQuery.Criteria = FENLEREN.Data.Criteria.AndCriteria(_criteria, tempQuery.Criteria);
				FENLEREN.Infra.Tiers.QueryBFL bfl = new FENLEREN.Infra.Tiers.QueryBFL();
				table = bfl.ExecuteDataTable(tempQuery);
			} 

			// This column name must match the checkbox DataMember in InitGrid and the filter in
			// btnOk_Click.
			FENLEREN.Data.DataColumnBase dc = new FENLEREN.Data.DataColumnBase("SelectCheckMark", typeof(System.Boolean)); 
			dc.DefaultValue = false; 
			table.Columns.Add(dc);

			lookupdataGrid.DataSource = table;    
			_dataView = table.DefaultView;
			// The bound view forbids adding or deleting rows, so the grid only edits the checkbox.
			_dataView.AllowNew = false;
			_dataView.AllowDelete = false;
		}

		/// <summary>
		/// Adds the checkbox column first and then one column per descriptor, so ColumnCollection
		/// must be set before the form loads. The root table key is set only when ListService
		/// supplies a table name.
		/// </summary>
		private void InitGrid()
		{ 
			//add a checkbox element
			Janus.Windows.GridEX.GridEXColumn checkboxColumn = new Janus.Windows.GridEX.GridEXColumn();
			checkboxColumn.DataMember =  "SelectCheckMark";
			checkboxColumn.Caption = "انتخاب";
			checkboxColumn.EditType = Janus.Windows.GridEX.EditType.CheckBox;
			checkboxColumn.ColumnType	= Janus.Windows.GridEX.ColumnType.CheckBox;
			checkboxColumn.Width =30;
			this.lookupdataGrid.RootTable.Columns.Add(checkboxColumn); 

			// create the grid columns
			foreach (ColumnDescriptor column in _columnCollection) 
			{
				Janus.Windows.GridEX.GridEXColumn dColumn = new Janus.Windows.GridEX.GridEXColumn();
				dColumn.DataMember = column.ColumnName;
				dColumn.Caption = column.Caption;
				this.lookupdataGrid.RootTable.Columns.Add(dColumn);
			} 
			//Set Table Indexes
			if ( _listService != null )
				this.lookupdataGrid.RootTable.Key = this._listService.Data.TableName;
		} 

		public SectionGridSelectorLookup() 
		{ 
			InitializeComponent();
			// The grid starts with an empty root table so InitGrid can add columns to it.
			this.lookupdataGrid.RootTable = new Janus.Windows.GridEX.GridEXTable();
		}   

		public SectionGridSelectorLookup(System.ComponentModel.IContainer container) 
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
			InitializeComponent();
			this.lookupdataGrid.RootTable = new Janus.Windows.GridEX.GridEXTable();
		}

		/// <summary>
		/// Columns are defined before the data is bound.
		/// </summary>
		private void SectionGridSelectorLookup_Load(object sender, System.EventArgs e) 
		{
			InitGrid();
			PopulateData();
		}       
         
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Takes the checked rows of the bound table and, for each one, builds a new row from
		/// Service's data. It sets CodeMember to the stored code and ValueMember to that row's
		/// value as a string, then inserts it. Three checked rows mean three Insert calls sharing
		/// one code.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
            DataTable table = new DataTable();
            table = (DataTable)this.lookupdataGrid.DataSource;
			DataRow[] rows = table.Select("SelectCheckMark=True");
			foreach(DataRow dr in rows)
			{
				FENLEREN.Data.Identity identity = new FENLEREN.Data.Identity();
				var row=this._service.Data.NewRow();
				FENLEREN.Data.FreeDataRow dRow = row.GetFreeDataRow();
				dRow[_codeMember]= this._code;
				dRow[this._valueMember] = dr[_valueMember].ToString(); 
				_service.Insert(dRow,ref identity); 
			}
			DialogResult = DialogResult.OK; 
			Close();  
		}  

		/// <summary>
		/// The grid's FilterMode is Automatic, and this runs before each filter is applied; it
		/// rewrites filter cell values in place, so typing "ab" filters on "*ab*".
		/// </summary>
		private void lookupdataGrid_ApplyingFilter(object sender, CancelEventArgs e)
		{
			Janus.Windows.GridEX.GridEXRow filterRow = lookupdataGrid.FilterRow;
			// Add place-holders before and after each non-empty filter value.
			if (filterRow != null)
                foreach (Janus.Windows.GridEX.GridEXCell cell in filterRow.Cells)
					if (cell.Value != null ) 
						if (!(cell.Value==System.DBNull.Value)) 
							if (cell.Value.ToString()!="") 
								cell.Value = "*" + cell.Value + "*";
		} 


		/// <summary>
		/// components owns the button ImageList, so disposing it releases the images.
		/// </summary>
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
 #region Windows Form Designer generated code 
 /// <summary> 
 /// Required method for Designer support - do not modify 
 /// the contents of this method with the code editor. 
 /// </summary> 
		private void InitializeComponent() 
		{ 
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionGridSelectorLookup));
			this.btnCancel = new System.Windows.Forms.Button();
			this.imlButtons = new System.Windows.Forms.ImageList(this.components);
			this.btnOk = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lookupdataGrid = new Janus.Windows.GridEX.GridEX();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lookupdataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnCancel.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCancel.ImageIndex = 3;
			this.btnCancel.ImageList = this.imlButtons;
			this.btnCancel.Location = new System.Drawing.Point(4, 317);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(68, 26);
			this.btnCancel.TabIndex = 19;
			this.btnCancel.Text = "انصراف";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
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
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnOk.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
			this.btnOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnOk.ImageIndex = 8;
			this.btnOk.ImageList = this.imlButtons;
			this.btnOk.Location = new System.Drawing.Point(74, 317);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(68, 26);
			this.btnOk.TabIndex = 18;
			this.btnOk.Text = "تائید";
			this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOk.UseVisualStyleBackColor = false;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.lookupdataGrid);
			this.groupBox1.Location = new System.Drawing.Point(6, -1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(244, 312);
			this.groupBox1.TabIndex = 21;
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoEllipsis = true;
			this.label1.Location = new System.Drawing.Point(6, 10);
			this.label1.Name = "label1";
			this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label1.Size = new System.Drawing.Size(232, 30);
			this.label1.TabIndex = 22;
			this.label1.Text = "لطفا ردیف های مورد نظر را جهت اضافه شدن به لیست انتخاب نمایید";
			// 
			// lookupdataGrid
			// 
			this.lookupdataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lookupdataGrid.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
			this.lookupdataGrid.FilterMode = Janus.Windows.GridEX.FilterMode.Automatic;
			this.lookupdataGrid.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lookupdataGrid.GroupByBoxVisible = false;
			this.lookupdataGrid.Location = new System.Drawing.Point(6, 43);
			this.lookupdataGrid.Name = "lookupdataGrid";
			this.lookupdataGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.lookupdataGrid.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
			this.lookupdataGrid.Size = new System.Drawing.Size(232, 263);
			this.lookupdataGrid.TabIndex = 21;
			this.lookupdataGrid.ApplyingFilter += new System.ComponentModel.CancelEventHandler(this.lookupdataGrid_ApplyingFilter);
			// 
			// SectionGridSelectorLookup
			// 
			this.ClientSize = new System.Drawing.Size(259, 350);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.Name = "SectionGridSelectorLookup";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Load += new System.EventHandler(this.SectionGridSelectorLookup_Load);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lookupdataGrid)).EndInit();
			this.ResumeLayout(false);

		} 
		#endregion 
	} 
} 
