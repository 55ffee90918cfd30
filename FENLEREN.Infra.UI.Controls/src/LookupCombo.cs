/*
 * Shows a lookup field made of a code box, a read-only description box and a button that opens a
 * LookupView list. The bound Value is the key. Setting it looks up the matching row through
 * Service, or through a copy of Query when Service is null, and fills the code, the text and the
 * extra Columns. Typing a code and pressing Return, or leaving the box, runs the reverse lookup by
 * code. Choosing a row in the popup writes the code, text and value back directly. Each accepted
 * change raises Changed. LovStyle and the two widths decide which parts are visible and how wide
 * the control is.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using FENLEREN.Data;
using FENLEREN.Infra.UI.Messages;

using FENLEREN.Infra.UI.Controls.Enumeration;
using FENLEREN.Infra.Common.Utils;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Infra.UI.Controls;
namespace FENLEREN.Infra.UI.Controls
{
    [ToolboxBitmap(typeof(ComboBox))]
    public class LookupCombo : System.Windows.Forms.UserControl,IControl
    {
        /// <summary>
        /// Raised after Value changes through its setter, after a typed code is found, and after a
        /// different row is picked in the popup.
        /// </summary>
        public event EventHandler Changed;
        #region Public Properity
        #region implement IControl
        /// <summary>
        /// Value that IControl.Reset restores; the constructor sets it to DBNull.Value, so a reset
        /// clears the lookup.
        /// </summary>
        public object DefaultValue
        {
            get { return this._DefaultValue; }
            set { this._DefaultValue = value; }
        }
        #region IControl»s Properties
        [DefaultValue(UILanguageType.Farsi)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public UILanguageType UIType
        {
            get
            {
                return this.m_UIType;
            }
            set
            {
                this.m_UIType = value;
                // Applies the new language at once: the text direction and the null display text
                // change immediately.
                this.SetUIControls();
            }
        }
        private void SetUIControls()
        {
            // The direction is captured before the switch so the mirroring below runs only on a
            // real change; any other UILanguageType value leaves everything as it was.
            RightToLeft direction = this.txtText.RightToLeft;
            switch (this.m_UIType)
            {
                case UILanguageType.Farsi:
                    this.RightToLeft = RightToLeft.Yes;
                    this.txtText.RightToLeft=RightToLeft.Yes;
                    // This replaces any NullDisplayText set earlier, so set NullDisplayText after
                    // UIType.
                    this._nullDisplayText = "--- اين فيلد مقدار ندارد ---";
                                break;
                case UILanguageType.English:
                    this.RightToLeft = RightToLeft.No;
                    this.txtText.RightToLeft=RightToLeft.No;
                    this._nullDisplayText = "--- Null Value ----";
                    break;
            }
            // Mirrors each child horizontally inside the control when the reading direction
            // changes. For example, with Width 220 a box with Left 170 and Width 50
            // (Right 220) moves to Left 0.
            if (this.txtText.RightToLeft == direction)
                return;
            this.txtText.Left = this.Width - this.txtText.Right;
            this.buttonLov.Left = this.Width - this.buttonLov.Right;
            this.txtCode.Left = this.Width - this.txtCode.Right;
        }
        #endregion
        public bool Required
        {
            get
            {
                return _Required;
            }
            set
            {
                _Required = value;
                _promptProvider.MandatorySign = _promptProvider.MandatorySign;

            }
        }
        /// <summary>
        /// Goes through the Value setter, so it triggers the same lookup and Changed event as any
        /// other assignment.
        /// </summary>
        void IControl.Reset()
        {
            Value = _DefaultValue;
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
        public string FarsiName
        {
            get
            {
                return _FarsiName;
            }
            set
            {
                _FarsiName = value;
            }
        }

        public string DataMember
        {
            get { return this._DataMember; }
            set { this._DataMember = value; }
        }

        public ControlFocusStyle FocusStyle 
        {
            get { return _FocusStyle; }
            set { _FocusStyle = value; }
        }
        void IControl.SetValue(object value)
        {

            Value = value;
        }

        /// <summary>
        /// In TextButton style the code box is hidden, so selection goes to the description box
        /// instead.
        /// </summary>
        void IControl.Select()
        {
            if (_lovStyle == LovStyle.TextButton)
                txtText.Select();
            else
                txtCode.Select();


        }

        object IControl.GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Disposes the provider as well as clearing the message, so the next SetError creates a
        /// new one.
        /// </summary>
        public void ClearError()
        {
            
            if (_errProvider != null)
            {
                _errProvider.SetError(this, "");
                _errProvider.Dispose();
                _errProvider = null;
            }

        }
        /// <summary>
        /// Does nothing while the control is not on a form, because the ErrorProvider is created
        /// with the form as its container.
        /// </summary>
        public void SetError(string message)
        {
            Form f = FindForm();
            if (f != null)
            {

                if (_errProvider == null)
                {
                    _errProvider = new ErrorProvider(f);
                }


                // The icon goes on the side where the text ends: left for right-to-left layouts,
                // right otherwise.
                if (RightToLeft == RightToLeft.Yes)
                    _errProvider.SetIconAlignment(this, ErrorIconAlignment.MiddleLeft);
                else
                    _errProvider.SetIconAlignment(this, ErrorIconAlignment.MiddleRight);


                _errProvider.SetError(this, message);
                
            }
        }
        bool IControl.EditLock
        {
            get
            {

                return _editLock;
            }
            set
            {
                _editLock = value;

                // The color is read before ReadOnly changes and written back afterwards, so the
                // code box keeps its background instead of taking the read-only color.
                Color color = txtCode.BackColor;


                txtCode.ReadOnly = value;
                txtCode.BackColor = color;
                txtCode.TabStop = !value;
                // The description box stays out of the tab order unless the code box is hidden
                // (TextButton style) and the control is editable.
                txtText.TabStop = !value && _lovStyle ==LovStyle.TextButton ;
                buttonLov.Enabled  = !value;
            }
        }
        KeyboardLanguages IControl.Language
        {
            set { _language = value; }

            get { return _language; }
        }
        void IControl.Focus()
        {
            if (_lovStyle == LovStyle.TextButton)
                txtText.Focus();
            else
                txtCode.Focus();
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Raises Changed when a handler is attached; an exception thrown by a handler reaches the
        /// caller.
        /// </summary>
        protected void OnChanged(EventArgs e)
        {

            if (Changed != null)
            {
                Changed(this, e);

            }
        }
        protected override void OnGotFocus(EventArgs e)
        {
            // Switches the keyboard layout to the stored language each time the control itself
            // gains focus.
            Module.SetKeyboardLanguage(_language);
            base.OnGotFocus(e);
        }
        #endregion Protected Methods

        #region Properity

        /// <summary>
        /// Column used to match typed codes and shown in the code box.
        /// </summary>
        public string CodeMember
        {
            get { return _codeMember; }
            set { _codeMember = value; }
        }
        /// <summary>
        /// Column shown in the read-only description box.
        /// </summary>
        public string TextMember
        {
            get { return _textMember; }
            set { _textMember = value; }
        }
        /// <summary>
        /// Column whose value becomes Value; populateValue also searches by it.
        /// </summary>
        public string ValueMember
        {
            get { return _valueMember; }
            set { _valueMember = value; }
        }
        [Browsable(false)]
        public object Value
        {
            // Returns the key of the selected row, or DBNull.Value when nothing is selected.
            get { return _value; }
            set
            {

                // Values are compared with Equals, so a boxed number equal to the current value
                // is no change and triggers neither a reload nor Changed.
                if (!Equals(_value, value))
                {
                    _value = value;
                    // With SelfSupport off no lookup is done and the raw value is shown as the
                    // code; a null value shows an empty code.
                    if (_selfSupport)
                        populateValue();
                    else
                    {
                        TextValue = "";
                        CodeValue = Convert.ToString(_value);
                    }
                    OnChanged(new EventArgs());


                }
            }
        }
        public int CodeWidth
        {
            get { return _codeWidth; }
            set
            {

                _codeWidth = value;
                codeWidthChange();
            }
        }
        public int TextWidth
        {
            get { return _textWidth; }
            set
            {
                _textWidth = value;
                textWidthChange();

            }
        }
        public int LookupHieght
        {
            get { return _lookupHieght; }
            set { _lookupHieght = value; }
        }
        public int LookupWidth
        {
            get { return _lookupWidth; }
            set { _lookupWidth = value; }
        }

        /// <summary>
        /// The prompt provider is built in the constructor; only its contents are serialized by the
        /// designer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content )]
        public PromptProvider PromptProvider
        {
            get { return _promptProvider; }
        }
        /// <summary>
        /// When set, lookups use its GetByCriteria; when null, Query must be set instead, because
        /// the lookups copy it.
        /// </summary>
        public IBusinessFacadeLayerBase Service
        {
            get { return _service; }
            set { _service = value; }
        }
        [Browsable(false)]
        public Query Query
        {
            get { return _query; }
            set{_query=value;}
        }
        /// <summary>
        /// Extra columns that are filled from the matched row on each lookup and cleared when there
        /// is no match.
        /// </summary>
        public ColumnDescriptorCollection Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                // Both child boxes follow the control's colors so the parts look like one field.
                txtCode.BackColor = BackColor;
                txtText.BackColor = BackColor;

            }
        }
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                txtCode.ForeColor = ForeColor;
                txtText.ForeColor = ForeColor;
                
            }
        }
        public string NullDisplayText
        {
            get
            {
                return _nullDisplayText;
            }
            set
            {
                _nullDisplayText = value;

            }

        }
        #region design
        public LovStyle LovStyle
        {
            get { return _lovStyle; }

            set
            {

                // In TextButton style the code box is hidden, so the description box becomes the
                // tab stop that receives the keyboard.
                _lovStyle = value;

                if (_lovStyle == LovStyle.TextButton)
                    txtText.TabStop = true;

                checkLovStyle();

            }
        }

        public AppearanceStyle BorderStyle
        {
            get
            {
                return _appearanceStyle;
            }
            set
            {
                _appearanceStyle = value;
                appearanceStyleChange();
            }
        }

        #endregion


        #endregion
        #region property
        #region define Context

        /// <summary>
        /// Writes both the box and the cached accepted code. The cache is what Escape restores and
        /// what ValidateCode compares against to skip a lookup that was already made.
        /// </summary>
        public string CodeValue
        {
            get
            {
                return _code;
            }
            set
            {
                txtCode.Text = value;
                _code = value;
            }
        }

        /// <summary>
        /// Like CodeValue, keeps the box and the cached accepted text together.
        /// </summary>
        public string TextValue
        {
            get
            {
                return _text;
            }
            set
            {
                txtText.Text = value;
                _text = value;
            }
        }
        /// <summary>
        /// Defaults to true. When false, setting Value does no lookup.
        /// </summary>
        public bool SelfSupport
        {
            get { return _selfSupport; }
            set { _selfSupport = value; }
        }
        /// <summary>
        /// Extra filter that is joined with AND to code lookups and passed to the popup;
        /// populateValue does not apply it.
        /// </summary>
        [Browsable(false)]
        public Criteria Criteria
        {
            get { return _criteria; }
            set { _criteria = value; }
        }
        #endregion




        #endregion

        #endregion
        #region Member Variable

        private string _codeMember;
        private string _textMember;
        private string _valueMember;
		private int _codeWidth;
		private int _textWidth;
		private int _lookupHieght;
		private int _lookupWidth;
		private LovStyle _lovStyle;
		private AppearanceStyle _appearanceStyle;
        private ErrorProvider _errProvider;
        private IBusinessFacadeLayerBase _service;
        private ColumnDescriptorCollection _columns;
        private bool _Required;
        private bool _selfSupport;
        private string _FarsiName;
        private bool _Resetable;
        private string _DataMember;
        private Criteria _criteria;
        private ControlFocusStyle _FocusStyle;
        #endregion Member Variable
        #region Control Var

        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.TextBox txtText;
    
        private LookupView _lookUpView;
		private KeyboardLanguages _language;
		private bool _editLock;
		private Query _query;
        private String _nullDisplayText = "--- اين فيلد مقدار ندارد ---";
		/// <summary>
		/// Last accepted code and text, which can differ from what the boxes currently show while
		/// the user is typing.
		/// </summary>
		private string _code;
		private string _text;
        private object _value;


		private PromptProvider _promptProvider;
        #endregion
		private DropDownButton buttonLov;
        private object _DefaultValue;
        private UILanguageType m_UIType;
		#region   Construct 
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The prompt provider is created before InitializeComponent. The LovStyle assignment below
		/// runs checkLovStyle, which sizes the layout from the widths set just before it.
		/// </summary>
		public LookupCombo()
		{
			_promptProvider = new PromptProvider(this);
			InitializeComponent();

			_Required = false;
			_FarsiName = "";
			_Resetable = false;
			_DataMember = "";
			_FocusStyle = ControlFocusStyle.Default;

			_codeWidth = 50;
			_textWidth = 150;
			_lookupHieght = 307;
			_lookupWidth = 340;
			_columns = new ColumnDescriptorCollection();
			LovStyle = LovStyle.TextCodeButton;
			BorderStyle = AppearanceStyle.Fixed3D;
			_criteria = null;
			_selfSupport = true;
			// The default value is DBNull, the same empty marker that ValidateCode assigns when
			// the code box is cleared.
			_DefaultValue = DBNull.Value;
			this.buttonLov.Style = DropDownButton.ButtonStyle.More;

		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtCode = new System.Windows.Forms.TextBox();
            this.txtText = new System.Windows.Forms.TextBox();
            this.buttonLov = new FENLEREN.Infra.UI.Controls.DropDownButton();
            this.SuspendLayout();
            // 
            // txtCode
            // 
            this.txtCode.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.txtCode.Location = new System.Drawing.Point(170, 0);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(50, 20);
            this.txtCode.TabIndex = 7;
            this.txtCode.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtCode_PreviewKeyDown);
            this.txtCode.Validated += new System.EventHandler(this.txtCode_Validated);
            this.txtCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCode_KeyDown);
            // 
            // txtText
            // 
            this.txtText.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.txtText.BackColor = System.Drawing.SystemColors.Window;
            this.txtText.Location = new System.Drawing.Point(0, 0);
            this.txtText.Name = "txtText";
            this.txtText.ReadOnly = true;
            this.txtText.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtText.Size = new System.Drawing.Size(167, 20);
            this.txtText.TabIndex = 8;
            this.txtText.TabStop = false;
            this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
            // 
            // buttonLov
            // 
            this.buttonLov.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonLov.Location = new System.Drawing.Point(2, 2);
            this.buttonLov.Name = "buttonLov";
            this.buttonLov.Size = new System.Drawing.Size(15, 17);
            this.buttonLov.TabIndex = 9;
            this.buttonLov.TabStop = false;
            this.buttonLov.Click += new System.EventHandler(this.buttonLov_Click);
            // 
            // LookupCombo
            // 
            this.Controls.Add(this.buttonLov);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.txtText);
            this.Name = "LookupCombo";
            this.Size = new System.Drawing.Size(222, 23);
            this.Resize += new System.EventHandler(this.LovText_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion




        /// <summary>
        /// Looks up the typed code only when it differs from the last accepted code. Return and
        /// Validated both call this method, so after Return accepts code "12" the later Validated
        /// sees _code == "12" and does no second query.
        /// </summary>
        private void ValidateCode()
        {
            if (_codeMember != "" && txtCode.Text != "" && _code != txtCode.Text)
            {
                DataTableBase dt;
                // Matches the typed text on CodeMember and joins the optional extra Criteria with
                // AND.
                Criteria criteria = Criteria.EqualCriteria(_codeMember, txtCode.Text);
                if (_criteria != null)
                    criteria = Criteria.AndCriteria(criteria, _criteria);
                if (_service != null)
                {
                    dt = _service.GetByCriteria(criteria);
                }
                else
                {
                    // The Query is copied so that adding the code condition does not change the
                    // shared query object.
                    Query qu = _query.Copy();
                    qu.Criteria = Criteria.AndCriteria(criteria, qu.Criteria);
                    QueryBFL qfl =new QueryBFL();
                    dt=qfl.ExecuteDataTable(qu);
                    
                }

                // When several rows match, the first row wins.
                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    TextValue = row[_textMember].ToString();
                    CodeValue = row[_codeMember].ToString();
                    // Assigned to the field rather than through Value, so populateValue does not
                    // run a second query; Changed is raised explicitly below.
                    _value = row[_valueMember];
                    foreach (ColumnDescriptor c in _columns)
                    {

                        c.Value = row[c.ColumnName].ToString();
                    }
                    OnChanged(new EventArgs());

                }
                else
                {
                    if (this.m_UIType==UILanguageType.Farsi )
                        FENLEREN.Infra.UI.Messages.MessageBox.ShowMessage("كد وارد شده در ليست موجود نمي باشد ", "هشدار", MessageBoxButtons.OK);
                    else
                        System.Windows.Forms.MessageBox.Show("The enter code is not in list", "Warning", MessageBoxButtons.OK);
                    // The cached code is left unchanged, so Escape can restore the last accepted
                    // entry and Return will not move focus on.
                    txtCode.Select();
                }
            }
            else if (txtCode.Text == "")
                Value = DBNull.Value;
        }
        /// <summary>
        /// Fills code, text and Columns for the current _value. A null or DBNull value, or a key
        /// with no matching row, shows NullDisplayText with an empty code and empty columns.
        /// </summary>
        private void populateValue()
        {
            if (_valueMember != "" && _value != null && !_value.Equals(DBNull.Value))
            {
                DataTableBase dt;
                // Searches only by ValueMember, ANDed with the Query's own criteria when there is
                // no Service.
                Criteria criteria = Criteria.EqualCriteria(_valueMember, _value);

                if (_service != null)
                {
                    dt = _service.GetByCriteria(criteria);
                }
                else
                {
                    Query qu = _query.Copy();
                    qu.Criteria = Criteria.AndCriteria(criteria, qu.Criteria);
                    QueryBFL qfl = new QueryBFL();
                    dt = qfl.ExecuteDataTable(qu);

                }

                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    TextValue = row[_textMember].ToString();
                    CodeValue = row[_codeMember].ToString();
                    foreach (ColumnDescriptor c in _columns)
                    {

                        c.Value = row[c.ColumnName].ToString();
                    }

                }
                else
                {
                    TextValue = _nullDisplayText;
                    CodeValue = "";
                    foreach (ColumnDescriptor c in _columns)
                    {

                        c.Value = "";
                    }
                }
            }
            else
            {

                TextValue = _nullDisplayText;
                CodeValue = "";
                foreach (ColumnDescriptor c in _columns)
                {

                    c.Value = "";
                }
            }
        }



        #region Switch LovStyle Methods
        /// <summary>
        /// Re-lays out the control after TextWidth changes. For example, with widths 150 and 50 in
        /// TextCodeButton style the control is 200 wide and the code box starts at x = 150.
        /// </summary>
        private void textWidthChange()
		{

			if (_lovStyle == LovStyle.TextCodeButton)
			{
				txtCode.Visible = true;
				buttonLov.Visible = true;
				txtText.Width = _textWidth;
				this.Width = (_textWidth + _codeWidth) ;
				txtCode.Location = new System.Drawing.Point(_textWidth,0);
				txtText.Location = new System.Drawing.Point(0,0);
				buttonLov.Location = new System.Drawing.Point(2,2);
			}
			else if (_lovStyle == LovStyle.TextButton)
			{
				txtCode.Visible = false;
				buttonLov.Visible = true;
				txtText.Width = _textWidth;
				this.Width = _textWidth;
				txtText.Location = new System.Drawing.Point(0,0);
				buttonLov.Location = new System.Drawing.Point(2,2);
			}
			else if (_lovStyle == LovStyle.TextCode)
			{
				txtCode.Visible = true;
				buttonLov.Visible = false;
				txtText.Width = _textWidth;
				txtCode.Width = _codeWidth;
				this.Width = (_textWidth + _codeWidth);
				txtText.Location = new System.Drawing.Point(0,0);
				txtCode.Location = new System.Drawing.Point(_textWidth,0);

			}


		}
		/// <summary>
		/// Only TextCodeButton, TextCode and CodeButton respond here; in TextButton style the code
		/// box is hidden, so the code width has no effect.
		/// </summary>
		private void codeWidthChange()
		{

			if (_lovStyle == LovStyle.TextCodeButton)
			{

				txtCode.Visible = true;
				buttonLov.Visible = true;
				txtCode.Width = _codeWidth;
				this.Width = (_textWidth + _codeWidth) ;
				txtCode.Location = new System.Drawing.Point(_textWidth,0);
				txtText.Location = new System.Drawing.Point(0,0);
				buttonLov.Location = new System.Drawing.Point(2,2);

			}
			else if (_lovStyle == LovStyle.TextCode)
			{
				txtCode.Visible = true;
				buttonLov.Visible = false;
				txtCode.Width = _codeWidth;
				this.Width = (_textWidth + _codeWidth);
				txtText.Location = new System.Drawing.Point(0,0);
				txtCode.Location = new System.Drawing.Point(_textWidth,0);
			}
			else if (_lovStyle == LovStyle.CodeButton)
			{
				txtCode.Visible = true;
				txtText.Visible = false;
				buttonLov.Visible = true;
				txtCode.Width = _codeWidth;
				// With only the code box and the button visible, the control width is the code
				// width plus the button width.
				this.Width = (_codeWidth + buttonLov.Width);
				txtCode.Location = new System.Drawing.Point(0,0);
				buttonLov.Location = new System.Drawing.Point(2,2);
			}
		}
		/// <summary>
		/// Full layout for the current style. It also sets visibility for all three parts, which
		/// the width handlers do not do for every style.
		/// </summary>
		private void checkLovStyle()
		{

			if (_lovStyle == LovStyle.TextCodeButton)
			{
				txtCode.Visible = true;
				buttonLov.Visible = true;
				txtText.Visible = true;
				txtText.Width = _textWidth;
				txtCode.Width = _codeWidth;
				this.Width = (_textWidth + _codeWidth) ;
				txtText.Location = new System.Drawing.Point(0,0);
				buttonLov.Location = new System.Drawing.Point(2,2);
				txtCode.Location = new System.Drawing.Point(_textWidth);
			}
			else if (_lovStyle == LovStyle.TextButton)
			{
				txtCode.Visible = false;
				buttonLov.Visible = true;
				txtText.Visible = true;
				txtText.Width = _textWidth;
				this.Width = _textWidth;
				txtText.Location = new System.Drawing.Point(0,0);
				buttonLov.Location = new System.Drawing.Point(2,2);
			}
			else if (_lovStyle == LovStyle.TextCode)
			{
				txtCode.Visible = true;
				buttonLov.Visible = false;
				txtText.Visible = true;
				txtText.Width = _textWidth;
				this.Width = (_textWidth + _codeWidth);
				txtText.Location = new System.Drawing.Point(0,0);
				txtCode.Location = new System.Drawing.Point(_textWidth,0);
				
			}
			else if (_lovStyle == LovStyle.CodeButton)
			{
				txtCode.Visible = true;
				buttonLov.Visible = true;
				txtText.Visible = false;
				txtCode.Width = _codeWidth;
				this.Width = (_codeWidth + buttonLov.Width);
				txtCode.Location = new System.Drawing.Point(0,0);
				buttonLov.Location = new System.Drawing.Point(2,2);
			}
            


		}
		private void appearanceStyleChange()
		{
		}
		/// <summary>
		/// Holds the height at 21 and the width at the style's computed value, so any resize by the
		/// designer or a parent snaps back. For example, in TextCodeButton style with widths 150
		/// and 50 the width returns to 200.
		/// </summary>
		private void LovText_Resize(object sender, System.EventArgs e)
		{
            this.Height = 21;

            if (_lovStyle == LovStyle.TextCodeButton)
                this.Width = _textWidth + _codeWidth;
            else if (_lovStyle == LovStyle.TextButton)
                this.Width = _textWidth;
            else if (_lovStyle == LovStyle.TextCode)
                this.Width = _textWidth + _codeWidth;
            else if (_lovStyle == LovStyle.CodeButton)
                this.Width = _codeWidth + buttonLov.Width;
			

		}
        #endregion


		private void txtCode_Validated(object sender, System.EventArgs e)
		{
			ValidateCode();
		}
		private void buttonLov_Click(object sender, System.EventArgs e)
		{
			LookupViewShow();
		}
        /// <summary>
        /// A new LookupView is created on each open and gets the same data source, filter and
        /// column names as this control. It is shown without blocking, so the selection arrives
        /// later through its Changed event.
        /// </summary>
        private void LookupViewShow()
        {
            _lookUpView = new LookupView();

            _lookUpView.Criteria = _criteria;
            _lookUpView.Service = _service;
            _lookUpView.Query = _query;
            _lookUpView.LookUpWidth = _lookupWidth;
            _lookUpView.LookUpHieght = _lookupHieght;
            _lookUpView.ColumnCollection = _columns;
            _lookUpView.CodeMember = _codeMember;
            _lookUpView.TextMember = _textMember;
            _lookUpView.ValueMember = _valueMember;
            

            this.SetPosition();
            // The popup's UIType is set only for English, so in Farsi mode it keeps its own
            // default.
            if (this.m_UIType == UILanguageType.English)
                _lookUpView.UIType = m_UIType;
            _lookUpView.Show();
            _lookUpView.Changed += new EventHandler(ChangedlookupView);
            _lookUpView.Closed += new EventHandler(lookupViewClosed);
        }

        /// <summary>
        /// Detaches both handlers from the view that closed, so that view no longer updates this
        /// control.
        /// </summary>
        private void lookupViewClosed(object sender, EventArgs e)
        {
            ((LookupView)sender).Changed -= new EventHandler(ChangedlookupView);
            ((LookupView)sender).Closed -= new EventHandler(lookupViewClosed);
        }

        private void ChangedlookupView(object sender, EventArgs e)
		{
			// Compares the string forms of the two values, so a new row with the same key text is
			// not treated as a change.
			if (_value == null || _value.ToString () != _lookUpView.Value.ToString())
			{
				CodeValue = _lookUpView.CodeValue;
				TextValue = _lookUpView.TextValue;
				// Set directly instead of through Value, so no second lookup runs; Changed is
				// raised here instead.
				_value = _lookUpView.Value;
				OnChanged(new EventArgs());

			}
		}
		/// <summary>
		/// Places the popup in screen coordinates relative to this control. If the control's top is
		/// at least 195 pixels above the screen bottom, the popup opens 20 below that top,
		/// otherwise 178 above it. If x is within 260 of the right edge it shifts left by 245; for
		/// example, on a 1024-wide screen x = 900 becomes 655.
		/// </summary>
		private void SetPosition()
		{
            Rectangle screenBounds = Screen.GetBounds(this.Parent);
			int H = screenBounds.Height ;
			int W = screenBounds.Width ;

			// Location is relative to the parent, so it is converted through the parent to screen
			// coordinates.
			int x = this.Parent.PointToScreen(this.Location).X;
			int y = this.Parent.PointToScreen(this.Location).Y;
			if (y < H-195)
			{
				if (x > W - 260)
				{
					_lookUpView.MyLocation = new Point(x +15-260 ,y+20) ;
				}
				else
					_lookUpView.MyLocation = new Point(x,y+20) ;
			}
			else
			{
					
				if (x > W - 260)
				{
					_lookUpView.MyLocation = new Point(x +15-260 ,y - 178) ;
				}
				else
					_lookUpView.MyLocation = new Point(x,y-178) ;
			}

		}

		
		

		private void txtCode_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            KeyDownEvent(e);
            
        }

        private void txtText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            KeyDownEvent(e);


        }

        /// <summary>
        /// Both boxes share this handler, so the keys behave the same in the code box and the
        /// description box.
        /// </summary>
        private void KeyDownEvent(System.Windows.Forms.KeyEventArgs e)
        {
            // F9 opens the list from either text box, Escape restores the last accepted code and
            // text, and Return moves to the next control once the code box holds an accepted code.
            if (e.KeyData == System.Windows.Forms.Keys.F9)
            {
                LookupViewShow();
            }
            if (e.KeyData == System.Windows.Forms.Keys.Escape)
            {
                CodeValue = _code;
                TextValue = _text;
            }
            // Because PreviewKeyDown validates on Return before KeyDown fires, this test passes
            // only when the typed code was just accepted or was left unchanged; a code that was
            // not found keeps focus in the box.
            if (e.KeyData == System.Windows.Forms.Keys.Return && txtCode.Text == (_code ?? ""))
            {
                Parent.SelectNextControl(this, true, true, false, true);

            }
        }

        /// <summary>
        /// Running the lookup here lets Return accept a code before KeyDownEvent decides whether to
        /// move focus.
        /// </summary>
        private void txtCode_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == System.Windows.Forms.Keys.Return)
            {
                ValidateCode();

            }

        }

        #region IControl Members

        /// <summary>
        /// Exposes the control's own visibility through IControl.
        /// </summary>
        bool  IControl.Visible
        {
            get { return this.Visible; }
            set { this.Visible =value; }
        }

        #endregion
    }
	#endregion
}
