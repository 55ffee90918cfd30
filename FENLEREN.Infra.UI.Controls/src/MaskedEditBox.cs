/*
 * A masked text box from the Janus GridEX edit controls that implements IControl, so form code can
 * set, read, reset, lock and focus it in one way. Values cross as text, with DBNull standing for
 * empty, and Reset restores DefaultValue. Each time it gains focus it switches the keyboard to its
 * Language through Module, and errors are shown through an ErrorProvider field that Module
 * manages.
 */
using System;
using System.Data ;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.GridEX.EditControls ;

namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// Summary description for MaskedEditBox.
	/// </summary>
	[ToolboxBitmap(typeof(MaskedEditBox))]
	public class MaskedEditBox : Janus.Windows.GridEX.EditControls.MaskedEditBox , IControl
	{
		private bool _Required;
		private string _FarsiName ;
		private bool _Resetable ;
		private string _DataMember;
		private ControlFocusStyle _FocusStyle;
		private ErrorProvider _errProvider;
		
		private PromptProvider _promptProvider ;
		private bool _editLock;

		private KeyboardLanguages _language;
        string _DefaultValue;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Adds the box to the designer container before the shared setup; both constructors set
		/// the same defaults and hook GotFocus.
		/// </summary>
		public MaskedEditBox(System.ComponentModel.IContainer container)
        {
			container.Add(this);
			InitializeComponent();
			_Required =false;
			_FarsiName = "";
			_Resetable = true;
			_DataMember = "";
			_DefaultValue = "";
			_promptProvider = new PromptProvider(this);

			_FocusStyle = ControlFocusStyle.FocusInControlNotInHeader;
			this.GotFocus += new EventHandler(MaskedEditBox_GotFocus);
		}

		public MaskedEditBox()
		{
			InitializeComponent();
			_Required =false;
			_FarsiName = "";
			_Resetable = true;
			_DataMember = "";
			_DefaultValue = "";
			_promptProvider = new PromptProvider(this);
			
			_FocusStyle = ControlFocusStyle.FocusInControlNotInHeader;
			this.GotFocus += new EventHandler(MaskedEditBox_GotFocus);
		}
		
		/// <summary>
		/// Runs on every focus gain, so moving between boxes with different Language values
		/// switches the keyboard each time.
		/// </summary>
		private void MaskedEditBox_GotFocus(object sender, EventArgs e)
		{
			Module.SetKeyboardLanguage (_language);
		}


		
		public string DefaultValue
		{
			get{return _DefaultValue;}
			set{_DefaultValue = value;}
		}

		[DefaultValue(false)]
		public bool Required
		{
			get{return _Required;}
			set
			{
				_Required = value;
				_promptProvider.MandatorySign = _promptProvider.MandatorySign;
			}
		}

		public string FarsiName 
		{
			get { return _FarsiName ;}
			set { _FarsiName = value ;}
		}

		[DefaultValue(true)]
		public bool Resetable
		{
			get{return _Resetable;}
			set{_Resetable = value;}
		}


		public string DataMember
		{
			get{return _DataMember;}
			set
			{
				_DataMember = value;
			}
		}

		/// <summary>
		/// DBNull becomes empty text and anything else its ToString. A null value throws on Equals,
		/// so callers pass DBNull.Value instead.
		/// </summary>
		void IControl.SetValue(object value)
		{
			if ( value.Equals ( DBNull.Value ))
				this.Text = "" ;
			else
				this.Text = value.ToString() ;
		}
		
		/// <summary>
		/// Empty text reads back as DBNull, so SetValue(DBNull.Value) followed by GetValue
		/// round-trips.
		/// </summary>
		object IControl.GetValue()
		{
			if ( this.Text == "")
				return System.DBNull.Value  ;
			else
				return this.Text ;
		}

		/// <summary>
		/// Restores DefaultValue, which starts as empty text.
		/// </summary>
		void IControl.Reset()
		{
			this.Text = _DefaultValue ;
		}

		public ControlFocusStyle FocusStyle
		{
			get{return _FocusStyle;}
			set{_FocusStyle = value;}
		}

		public new void ClearError() 
		{
			Module.ClearErrorProviderMessage (this, ref _errProvider) ;
		}

		/// <summary>
		/// Passes the field by ref so Module can create or replace the provider it stores.
		/// </summary>
		public new void SetError(string message) 
		{
			Module.SetErrorProviderMessage (this, ref _errProvider, message) ;
		}

		/// <summary>
		/// Locking maps to ReadOnly; the colour read before the change is put back, so toggling it
		/// leaves the background as it was.
		/// </summary>
		bool IControl.EditLock
		{
			get
			{
				return this.ReadOnly ;
			}
			set
			{
				Color c = this.BackColor ; 
				this.ReadOnly = value ;
				this.BackColor = c ;
			}
		}
		void IControl.Select()
		{
			base.Select();
		}

		[DefaultValue(KeyboardLanguages.Farsi)]
		public KeyboardLanguages Language
		{
			get{return _language;}
			set{_language = value;}
		}

		/// <summary>
		/// this.Focus() binds to the inherited Control.Focus, not to this explicit member, so it
		/// does not recurse.
		/// </summary>
		void IControl.Focus()
		{
			this.Focus();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Created in the constructor and exposed read-only; Content serialization makes the
		/// designer save its settings instead of replacing the object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PromptProvider PromptProvider
		{
			get {return _promptProvider;}
		}
		bool IControl.Visible
		{
			get{return this.Visible;}
			set{this.Visible = value;}
		}

		#endregion	
	}
}
